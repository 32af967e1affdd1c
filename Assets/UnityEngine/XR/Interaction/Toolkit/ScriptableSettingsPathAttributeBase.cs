using System;

namespace UnityEngine.XR.Interaction.Toolkit
{
    /// <summary>
    /// Names the resources path from which the settings asset of the marked type is loaded.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public abstract class ScriptableSettingsPathAttributeBase : Attribute
    {
        public string path { get; }

        protected ScriptableSettingsPathAttributeBase(string path)
        {
            this.path = path;
        }
    }
}
