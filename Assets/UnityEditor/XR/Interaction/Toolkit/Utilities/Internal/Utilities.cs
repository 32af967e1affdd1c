using System.Linq;

namespace UnityEditor.XR.Interaction.Toolkit.Utilities.Internal
{
    // Declared here so that the simple name Utilities, used in this namespace, binds to this class
    // rather than to the enclosing namespace UnityEditor.XR.Interaction.Toolkit.Utilities.
    static class Utilities
    {
        /// <summary>
        /// Returns every asset, wherever it is kept, whose class has the given assembly-qualified name.
        /// </summary>
        public static UnityEngine.Object[] GetAssetsContainingAssemblyQualifiedClassName(string assemblyQualifiedName)
        {
            return UnityEngine.Resources.FindObjectsOfTypeAll<UnityEngine.Object>()
                .Where(asset => asset.GetType().AssemblyQualifiedName == assemblyQualifiedName)
                .ToArray();
        }
    }
}
