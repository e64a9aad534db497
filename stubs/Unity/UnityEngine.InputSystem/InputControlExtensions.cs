// Stand-in for the Input System package's InputControlExtensions: actuation test of a control's value.
using System;

namespace UnityEngine.InputSystem
{
    public static class InputControlExtensions
    {
        /// <summary>With threshold 0: any non-zero value; otherwise a magnitude at or above the threshold.</summary>
        public static bool IsActuated(this InputControl control, float threshold = 0)
        {
            float magnitude = Math.Abs(control.value);
            return threshold == 0 ? magnitude > 0 : magnitude >= threshold;
        }
    }
}
