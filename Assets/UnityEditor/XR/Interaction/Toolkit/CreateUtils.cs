/*
 * Declares a private enum inside a static class that distinguishes action-based from device-based
 * input.
 */
using UnityEngine;

namespace UnityEditor.XR.Interaction.Toolkit
{
    static class CreateUtils
    {
        enum InputType
        {
            ActionBased,
            DeviceBased
        }
    }
}
