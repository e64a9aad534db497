// Stand-in for the Input System package's InputActionAsset: action maps and control schemes, with lookups.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputActionAsset : ScriptableObject, IInputActionCollection2
    {
        internal readonly List<InputActionMap> m_maps = new List<InputActionMap>();
        private readonly List<InputControlScheme> m_schemes = new List<InputControlScheme>();

        public ReadOnlyArray<InputActionMap> actionMaps => m_maps.ToArray();

        public ReadOnlyArray<InputControlScheme> controlSchemes => m_schemes.ToArray();

        public IEnumerable<InputBinding> bindings
        {
            get
            {
                foreach (InputActionMap map in m_maps)
                {
                    foreach (InputBinding binding in map.m_bindings)
                    {
                        yield return binding;
                    }
                }
            }
        }

        public InputActionMap AddActionMap(string name)
        {
            InputActionMap map = new InputActionMap(name) { asset = this };
            // No check for a map of the same name, which Unity's AddActionMap rejects with an
            // exception.
            m_maps.Add(map);
            return map;
        }

        public void AddControlScheme(string name, string bindingGroup = null)
        {
            m_schemes.Add(new InputControlScheme(name, bindingGroup));
        }

        public int FindControlSchemeIndex(string name)
        {
            return m_schemes.FindIndex(scheme => string.Equals(scheme.name, name, StringComparison.OrdinalIgnoreCase));
        }

        public InputActionMap FindActionMap(Guid id)
        {
            return m_maps.Find(map => map.id == id);
        }

        /// <summary>"map/action" or the first action of that name in any map.</summary>
        public InputAction FindAction(string actionName)
        {
            // Only names are matched, unlike Unity, which also accepts an action id here.
            int slash = actionName.IndexOf('/');
            foreach (InputActionMap map in m_maps)
            {
                if (slash < 0 || string.Equals(map.name, actionName.Substring(0, slash), StringComparison.OrdinalIgnoreCase))
                {
                    InputAction action = map.FindAction(actionName.Substring(slash + 1));
                    if (action != null)
                    {
                        return action;
                    }
                }
            }
            return null;
        }

        public void Enable()
        {
            foreach (InputActionMap map in m_maps)
            {
                map.Enable();
            }
        }
    }
}
