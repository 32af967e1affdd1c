namespace UnityEngine.XR.Interaction.Toolkit.Utilities.Internal
{
    /// <summary>
    /// Base of the settings assets; a derived type names its resources path with a
    /// <see cref="ScriptableSettingsPathAttributeBase"/>.
    /// </summary>
    public abstract class ScriptableSettingsBase : ScriptableObject
    {
    }
}
