// Stand-in for the Input System package's InputControl: a named control holding the value a test sets.
using System.Collections.Generic;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        internal readonly List<InputControl> m_children = new List<InputControl>();

        public InputControl(string name)
        {
            this.name = name;
            displayName = name;
        }

        public string name { get; }

        public string displayName { get; set; }

        public ReadOnlyArray<InternedString> usages { get; set; }

        /// <summary>The current value, set through LowLevel.InputState.Change.</summary>
        internal float value { get; set; }

        public InputControl this[string path] => InputControlPath.TryFindChild(this, path) ?? throw new KeyNotFoundException(path);

        public object ReadValueAsObject() => value;
    }
}
