using UnityEngine.XR.Interaction.Toolkit;
using UnityEngine.XR.Interaction.Toolkit.Utilities.Internal;

// The user's settings for the editor-load example: ExampleSettings names its resources path, and its
// asset is kept elsewhere (see LibraryExamples); UnlistedSettings names none, so the editor skips it.
public class ExampleSettingsPathAttribute : ScriptableSettingsPathAttributeBase
{
    public ExampleSettingsPathAttribute(string path) : base(path)
    {
    }
}

[ExampleSettingsPath(ExampleSettings.ResourcesPath)]
public class ExampleSettings : ScriptableSettingsBase
{
    public const string ResourcesPath = "XRI/ExampleSettings";
}

public class UnlistedSettings : ScriptableSettingsBase
{
}
