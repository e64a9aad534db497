// Stand-in for the Input System package's InputDevice: a device of a layout with one level of named controls.
using System;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputDevice : InputControl
    {
        public InputDevice(string layout, params string[] controls) : base(layout)
        {
            this.layout = layout;
            shortDisplayName = layout;
            foreach (string control in controls)
            {
                m_children.Add(new InputControl(control));
            }
        }

        public string layout { get; }

        public string shortDisplayName { get; set; }

        public string path => "/" + name;

        public ReadOnlyArray<InputControl> allControls => m_children.ToArray();

        /// <summary>The control that a binding path ("&lt;Layout&gt;/control" or "/Name/control") names on this device, or null.</summary>
        internal InputControl Resolve(string bindingPath)
        {
            string device = bindingPath.TrimStart('/').Split('/')[0];
            bool matches = string.Equals(device, "<" + layout + ">", StringComparison.OrdinalIgnoreCase) || string.Equals(device, name, StringComparison.OrdinalIgnoreCase);
            for (Type type = GetType(); type != typeof(InputDevice) && !matches; type = type.BaseType)
            {
                matches = string.Equals(device, "<" + type.Name + ">", StringComparison.OrdinalIgnoreCase);
            }
            return matches ? InputControlPath.TryFindChild(this, bindingPath, 1) : null;
        }
    }
}
