using System.Reflection;
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;
using UnityEngine.XR.Interaction.Toolkit.Utilities.Internal;

namespace UnityEditor.XR.Interaction.Toolkit.Utilities.Internal
{
    public static class ScriptableSettingsEditorUtils
    {
        /// <summary>
        /// The settings assets found when the editor loaded scripts.
        /// </summary>
        public static ScriptableSettingsBase[] instances;

        /// <summary>
        /// Copies each found instance to the resources path its type's attribute names, unless an
        /// asset is already there, so that it is found even when the user kept it elsewhere.
        /// </summary>
        public static void EnsureInitialized()
        {
            foreach (var instance in instances)
            {
                var attribute = instance.GetType().GetCustomAttribute<ScriptableSettingsPathAttributeBase>();
                if (attribute == null)
                    continue;

                if (Resources.Load<ScriptableSettingsBase>(attribute.path) == null)
                    AssetDatabase.CopyAsset(AssetDatabase.GetAssetPath(instance), "Assets/Resources/" + attribute.path + ".asset");
            }
        }
    }
}
