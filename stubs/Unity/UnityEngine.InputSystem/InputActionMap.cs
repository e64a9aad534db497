// Stand-in for the Input System package's InputActionMap: actions and their bindings (overrides stored in place),
// lookup by name, and the device filter.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public sealed class InputActionMap : IInputActionCollection2
    {
        internal readonly List<InputAction> m_actions = new List<InputAction>();
        internal readonly List<InputBinding> m_bindings = new List<InputBinding>();
        private ReadOnlyArray<InputDevice>? m_devices;

        public InputActionMap(string name)
        {
            this.name = name;
            id = Guid.NewGuid();
        }

        public string name { get; }

        public Guid id { get; }

        public InputActionAsset asset { get; internal set; }

        public ReadOnlyArray<InputAction> actions => m_actions.ToArray();

        public ReadOnlyArray<InputBinding> bindings => m_bindings.ToArray();

        IEnumerable<InputBinding> IInputActionCollection2.bindings => bindings;

        /// <summary>When set, only these devices' controls are resolved for the map's actions.</summary>
        public ReadOnlyArray<InputDevice>? devices
        {
            get => m_devices;
            set
            {
                m_devices = value;
                InputSystem.BindingsChanged();
            }
        }

        public InputAction AddAction(string name)
        {
            // No check for a duplicate name, which Unity's AddAction rejects with an exception.
            return new InputAction(name, this, false);
        }

        public InputAction FindAction(string actionName)
        {
            // Matches names only, whereas Unity's FindAction also accepts an action id.
            return m_actions.Find(action => string.Equals(action.name, actionName, StringComparison.OrdinalIgnoreCase));
        }

        public void Enable()
        {
            foreach (InputAction action in m_actions)
            {
                action.Enable();
            }
        }

        internal void SetOverrides(int bindingIndex, InputBinding bindingOverride)
        {
            InputBinding binding = m_bindings[bindingIndex];
            binding.overridePath = bindingOverride.overridePath;
            binding.overrideProcessors = bindingOverride.overrideProcessors;
            m_bindings[bindingIndex] = binding;
            InputSystem.BindingsChanged();
        }
    }
}
