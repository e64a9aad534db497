/*
 * PropertyAttribute that holds labels for an enabled state and a disabled state, plus an optional
 * tooltip for each. The tooltips are null when they are not given.
 */
using UnityEngine;

namespace Rock.Unity
{
    public class ObjectListAttribute : PropertyAttribute
    {
        public readonly string EnabledName;
        public readonly string DisabledName;
        public readonly string EnabledTooltip;
        public readonly string DisabledTooltip;

        public ObjectListAttribute(string enabledName, string disabledName, string enabledTooltip = null, string disabledTooltip = null)
        {
            EnabledName = enabledName;
            DisabledName = disabledName;
            EnabledTooltip = enabledTooltip;
            DisabledTooltip = disabledTooltip;
        }

        /// <summary>
        /// Shared instance with the labels "Enabled" and "Disabled" and no tooltips.
        /// </summary>
        public static readonly ObjectListAttribute Default = new ObjectListAttribute("Enabled", "Disabled");
    }
}
