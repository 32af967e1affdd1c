using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using UnityEditor.Callbacks;
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;
using UnityEngine.XR.Interaction.Toolkit.Utilities.Internal;

namespace UnityEditor.XR.Interaction.Toolkit.Utilities.Internal
{
    /// <summary>
    /// Manages checking for instance assets of <see cref="ScriptableSettingsBase"/> in case the user did not have them in the proper resources path.
    /// </summary>
    [SuppressMessage("Usage", "CC0021:Use nameof", Justification = "Assembly needs to be parsed before nameof supported")]
    [InitializeOnLoad]
    static class ScriptableSettingsInitializer
    {
        /// <summary>
        /// Runs once each time the editor loads or reloads scripts, since the class is marked
        /// InitializeOnLoad.
        /// </summary>
        static ScriptableSettingsInitializer()
        {
            switch (Application.platform)
            {
                // Only desktop editor platforms scan; any other platform falls through to the
                // default and does nothing.
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.LinuxEditor:
                case RuntimePlatform.WindowsEditor:
                    // check for any assets that are ScriptableSettingsBase instances and load them so
                    // the user can access settings window to edit them.
                    var instances = new List<ScriptableSettingsBase>();
                    var assemblies = AppDomain.CurrentDomain.GetAssemblies();

                    // An assembly that defines ScriptableSettingsBase itself is skipped, as is any
                    // whose name begins with "Unity", so only user assemblies are scanned.
                    static bool ShouldSkipAssembly(Assembly assembly)
                    {
                        // skip scanning our own namespace.
                        if (assembly.GetType("UnityEngine.XR.Interaction.Toolkit.Utilities.Internal.ScriptableSettingsBase") != null)
                            return true;
                        // also exclude the UnityEditor assemblies and other core Unity assemblies.
                        if (assembly.FullName.StartsWith("Unity"))
                            return true;

                        return false;
                    }

                    Array.ForEach(assemblies, assembly =>
                    {
                        if (ShouldSkipAssembly(assembly))
                            return;

                        Type[] loadableTypes;
                        // A partial load still yields usable types, so the scan continues with
                        // whatever loaded instead of dropping the assembly.
                        try
                        {
                            loadableTypes = assembly.GetTypes();
                        }
                        catch (ReflectionTypeLoadException e)
                        {
                            // Entries for types that failed to load are null here; the filters
                            // below drop them because IsAssignableFrom returns false for null.
                            loadableTypes = e.Types;
                        }

                        var types = loadableTypes
                            .Where(t => t != typeof(ScriptableSettingsBase))
                            .Where(t => typeof(ScriptableSettingsBase).IsAssignableFrom(t));

                        foreach (var scriptableSettingsInstance in types)
                        {
                            var settingsInstanceAttribute = scriptableSettingsInstance.GetCustomAttribute<ScriptableSettingsPathAttributeBase>();
                            // A settings type without a path attribute has no asset to find, so it
                            // is ignored.
                            if (settingsInstanceAttribute == null)
                                continue;

                            // ensure we get all instances, not just the ones from this Assembly.
                            var settings = Utilities.GetAssetsContainingAssemblyQualifiedClassName(scriptableSettingsInstance.AssemblyQualifiedName);
                            if (settings.Length > 0)
                            {
                                // OfType drops any found asset that is not a
                                // ScriptableSettingsBase.
                                instances.AddRange(settings.OfType<ScriptableSettingsBase>());
                            }
                        }
                    });

                    // When nothing is found the existing instances value is left unchanged.
                    if (instances.Count > 0)
                    {
                        // ensure we load the settings.
                        ScriptableSettingsEditorUtils.instances = instances.ToArray();
                        // Deferred to delayCall so initialization runs after the editor has
                        // finished loading rather than inside this constructor.
                        EditorApplication.delayCall += ScriptableSettingsEditorUtils.EnsureInitialized;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
