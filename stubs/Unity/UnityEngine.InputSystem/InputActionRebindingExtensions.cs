// Stand-in for the Input System package's InputActionRebindingExtensions: binding overrides stored in the bindings,
// and the non-public deferral of binding resolution.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public static class InputActionRebindingExtensions
    {
        /// <summary>Sets the binding's overridePath and overrideProcessors from those of the given binding.</summary>
        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, InputBinding bindingOverride)
        {
            action.m_map.SetOverrides(action.BindingIndices()[bindingIndex], bindingOverride);
        }

        public static void ApplyBindingOverride(this InputActionMap actionMap, int bindingIndex, InputBinding bindingOverride)
        {
            actionMap.SetOverrides(bindingIndex, bindingOverride);
        }

        public static void RemoveAllBindingOverrides(this IInputActionCollection2 actions)
        {
            IEnumerable<InputActionMap> maps = actions is InputActionAsset asset ? asset.m_maps : new[] { (InputActionMap)actions };
            foreach (InputActionMap map in maps)
            {
                for (int i = 0; i < map.m_bindings.Count; i++)
                {
                    map.SetOverrides(i, default);
                }
            }
        }

        public static void RemoveAllBindingOverrides(this InputAction action)
        {
            foreach (int index in action.BindingIndices())
            {
                action.m_map.SetOverrides(index, default);
            }
        }

        /// <summary>Bindings changed inside the scope re-resolve once, when the last scope is disposed.</summary>
        internal static DeferBindingResolutionWrapper DeferBindingResolution()
        {
            InputSystem.BeginDeferResolution();
            return new DeferBindingResolutionWrapper();
        }

        internal struct DeferBindingResolutionWrapper : IDisposable
        {
            public void Dispose()
            {
                InputSystem.EndDeferResolution();
            }
        }
    }
}
