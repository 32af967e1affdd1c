/*
 * Static examples that Game.Command runs: one feeds a name through ResourceLoader, one lists its
 * resources, one stores the analytics user id in InitializationOptions and reads it back, and one
 * plays the editor's script-load sequence. That sequence runs the [InitializeOnLoad] static
 * constructors and then the pending delayCall handlers, and only after both does it read
 * ScriptableSettingsEditorUtils.instances and Resources.Load at ExampleSettings' path.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Unity.Services.Core;
using Unity.Services.Core.Analytics;
using Unity.Services.Core.Internal;
using Unity.VisualScripting.TextureAssets;
using UnityEditor;
using UnityEditor.XR.Interaction.Toolkit.Utilities.Internal;
using UnityEngine;

// The short examples of the TextureAssets and services core libraries and of the editor hook.
public static class LibraryExamples
{
    /// <summary>
    /// A static constructor runs once, before the class is first used, so both assets are
    /// registered before EditorLoad can run.
    /// </summary>
    static LibraryExamples()
    {
        // The user's settings assets, kept outside the path that ExampleSettings names.
        Resources.Add("MySettings/ExampleSettings", Make<ExampleSettings>("ExampleSettings"));
        // If this asset is among the found instances, EnsureInitialized skips it, because its type
        // has no path attribute.
        Resources.Add("MySettings/UnlistedSettings", Make<UnlistedSettings>("UnlistedSettings"));
    }

    /// <summary>
    /// The name is set so that Describe can print it.
    /// </summary>
    static T Make<T>(string name) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    public static void Texture(string name)
    {
        var path = ResourceLoader.NormalizerPath(name);
        Console.WriteLine($"normalized: {path}");
        Console.WriteLine($"exists: {ResourceLoader.FileExists(path)}");
        var bytes = ResourceLoader.LoadTexture(path);
        // A null result from LoadTexture is printed as "not there" rather than as a length.
        Console.WriteLine(bytes == null ? "not there: LoadTexture returned null" : $"bytes: {bytes.Length}");
    }

    public static void ListResources()
    {
        var names = ResourceLoader.ListAllResources();
        Console.WriteLine($"resources: {names.Length}");
        foreach (var name in names)
            Console.WriteLine($"  {name}");
    }

    public static void UserId(string id)
    {
        var options = new InitializationOptions().SetAnalyticsUserId(id);
        // TryGetOption returns false when nothing is stored under the key or when the stored value
        // is not a string; both cases print "not set".
        Console.WriteLine(options.TryGetOption(CoreOptionKeys.userIdKey, out string read)
            ? $"{CoreOptionKeys.userIdKey}: {read}"
            : $"{CoreOptionKeys.userIdKey}: not set");
    }

    /// <summary>
    /// What the editor does when it loads scripts: runs each [InitializeOnLoad] class's static
    /// constructor, then EditorApplication.delayCall.
    /// </summary>
    public static void EditorLoad()
    {
        Console.WriteLine($"platform: {Application.platform}");
        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type[] types;
            try
            {
                // GetTypes throws if some of the assembly's types fail to load. The exception's
                // Types array then holds the types that did load, with null in place of each
                // failed one.
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }

            // The inherit argument is false, so only classes that carry the attribute themselves
            // are run.
            foreach (var type in types.Where(t => t.IsDefined(typeof(InitializeOnLoadAttribute), false)))
            {
                Console.WriteLine($"initialize on load: {type.FullName}");
                // The runtime runs a type's static constructor at most once, so a second
                // editor-load does not run it again.
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }
        }

        var delayCall = EditorApplication.delayCall;
        // The field is cleared before the handlers are invoked, so each handler runs once. A
        // handler added during this call waits for the next editor-load.
        EditorApplication.delayCall = null;
        delayCall?.Invoke();

        var instances = ScriptableSettingsEditorUtils.instances;
        Console.WriteLine(instances == null || instances.Length == 0
            ? "settings found: none"
            : $"settings found: {instances.Length}, first: {Describe(instances[0])}");
        Console.WriteLine($"Resources.Load(\"{ExampleSettings.ResourcesPath}\"): {Describe(Resources.Load<ExampleSettings>(ExampleSettings.ResourcesPath))}");
    }

    static string Describe(UnityEngine.Object asset)
    {
        return asset == null ? "null" : $"{asset.name} ({asset.GetType().Name})";
    }
}
