/*
 * Draws the normal inspector for a VikiUnity component, then adds a note on whether a non-default
 * mode overrides the default fields, and lists the switch rules. Nothing is added when the target
 * or its mode settings are null.
 */
using UnityEditor;
using ViKiPlugIn;

[CustomEditor(typeof(VikiUnity))]
public class VikiUnityEditor : Editor
{
    public override void OnInspectorGUI()
    {
        base.OnInspectorGUI();
        var viki = target as VikiUnity;

        if (viki == null) return;
        if (viki.VikiOperationModes == null) return;

        if (viki.VikiOperationModes.ChosenVikiMode != VikiMode.Default)
        {
            EditorGUILayout.HelpBox(
                $"Server will use {viki.VikiOperationModes.ChosenVikiMode}, default fields will be ignored",
                MessageType.Info
            );
        }
        else
        {
            EditorGUILayout.HelpBox(
                "Server will use default mode, configure the fields to have a custom behaviour",
                MessageType.Info
            );
        }

        // Each rule gets one read-only label, in list order.
        foreach (var rule in viki.VikiOperationModes.SwitchRules)
        {
            EditorGUILayout.LabelField($"IF {rule.Rule} THEN USE {rule.Mode}");
        }
    }
}
