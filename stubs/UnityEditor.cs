// A plain stand-in of the engine's editor API (UnityEditor, UnityEditor.Callbacks): only what the
// program's editor scripts and the example call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEditor
{
    /// <summary>Marks a class whose static constructor the editor runs when it loads scripts.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class InitializeOnLoadAttribute : Attribute
    {
    }

    public static class EditorApplication
    {
        public delegate void CallbackFunction();

        /// <summary>Called once after the editor has finished loading; the host invokes and clears it.</summary>
        public static CallbackFunction delayCall;
    }

    /// <summary>Names the component type that an <see cref="Editor"/> draws the inspector of.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomEditorAttribute : Attribute
    {
        public Type inspectedType { get; }

        public CustomEditorAttribute(Type inspectedType)
        {
            this.inspectedType = inspectedType;
        }
    }

    public class Editor : UnityEngine.ScriptableObject
    {
        /// <summary>The object being inspected; set by the host.</summary>
        public UnityEngine.Object target { get; set; }

        /// <summary>Draws the target's serialized fields (public or [SerializeField]), one line each.</summary>
        public virtual void OnInspectorGUI()
        {
            if (target == null) return;
            foreach (var field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(f => f.IsPublic || f.IsDefined(typeof(UnityEngine.SerializeField), false)))
                EditorGUILayout.LabelField($"{field.Name}: {field.GetValue(target)}");
        }
    }

    /// <summary>
    /// The editor's assets: one that the host keeps at a resources path lies at
    /// "Assets/Resources/&lt;path&gt;.asset", and a copy made there loads from that path.
    /// </summary>
    public static class AssetDatabase
    {
        const string ResourcesFolder = "Assets/Resources/";

        public static string GetAssetPath(UnityEngine.Object assetObject)
        {
            var path = UnityEngine.Resources.PathOf(assetObject);
            return path == null ? "" : ResourcesFolder + path + ".asset";
        }

        public static bool CopyAsset(string path, string newPath)
        {
            if (!path.StartsWith(ResourcesFolder) || !newPath.StartsWith(ResourcesFolder)) return false;
            if (!(UnityEngine.Resources.Load(ResourcesPath(path)) is UnityEngine.ScriptableObject asset)) return false;
            var copy = asset.Copy();
            copy.name = Path.GetFileNameWithoutExtension(newPath);
            UnityEngine.Resources.Add(ResourcesPath(newPath), copy);
            return true;
        }

        static string ResourcesPath(string assetPath) =>
            Path.ChangeExtension(assetPath.Substring(ResourcesFolder.Length), null);
    }

    public enum MessageType
    {
        None,
        Info,
        Warning,
        Error
    }

    public static class EditorGUILayout
    {
        /// <summary>What has been drawn, one line each, for the host to read (and clear).</summary>
        public static readonly List<string> Drawn = new List<string>();

        public static void HelpBox(string message, MessageType type)
        {
            Drawn.Add($"[{type}] {message}");
        }

        public static void LabelField(string label)
        {
            Drawn.Add(label);
        }
    }
}

namespace UnityEditor.Callbacks
{
    // A namespace is only seen from another assembly through a type in it; the program's scripts
    // name this one in a using.
    static class NamespaceKeeper
    {
    }
}
