/*
 * Holds a saved binding override as an id string plus an override path, built either from an
 * action and binding or from a GUID directly. The id is the binding GUID's text, followed by ", "
 * and an action name when one exists. TryGetGuid hands that whole id to GUID.TryParse, and
 * OverrideBinding rebuilds a binding that carries only the saved path.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Rock
{
    /// <summary>
    /// Saved input binding override.
    /// </summary>
    [Serializable]
    public struct InputBindingOverrideData
    {
        /// <summary>
        /// The GUID of the binding. May include extra text.
        /// </summary>
        public string Id;
        public string Path;

        public InputBinding OverrideBinding
        {
            get
            {
                return new InputBinding()
                {
                    overridePath = Path,
                };
            }
        }

        /// <summary>
        /// Saves the binding's current override path.
        /// </summary>
        public InputBindingOverrideData(InputAction action, InputBinding binding)
            : this(action, binding, binding.overridePath)
        {
        }

        public InputBindingOverrideData(InputAction action, InputBinding binding, string bindingPath)
            : this(binding.id, bindingPath, GetActionName(action, binding))
        {
        }

        public InputBindingOverrideData(GUID bindingGuid, string bindingPath, string actionName)
        {
            string id = bindingGuid.ToString();
            // A null or empty name leaves the id as the bare GUID text.
            if (!string.IsNullOrEmpty(actionName))
            {
                id += ", " + actionName;
            }

            Id = id;
            Path = bindingPath;
        }

        public bool TryGetGuid(out GUID bindingGuid)
        {
            return GUID.TryParse(Id, out bindingGuid);
        }

        /// <summary>
        /// Gets the name of the action a binding belongs to for debug purposes.
        /// </summary>
        private static string GetActionName(InputAction action, InputBinding binding)
        {
            string actionName = "";
            // Singleton actions get no map and action prefix.
            if (action != null && !action.IsSingletonAction())
            {
                actionName = action.actionMap.name + "/" + action.name;
            }

            if (binding.isPartOfComposite)
            {
                // For map "Player", action "Move" and composite part "up", this gives
                // "Player/Move-up". With no prefix it gives just "-up".
                actionName += "-" + binding.name;
            }

            return actionName;
        }
    }
}
