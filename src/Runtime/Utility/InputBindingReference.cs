/*
 * A serializable link to one binding inside an InputActionReference, identified by a GUID binding
 * id. Lookups go through TryGetBinding, which returns false when the action is missing or the id
 * is not found. A missing binding yields a default InputBinding rather than an exception. A
 * validation property reports a non-empty reference whose binding no longer exists.
 */
using System;
using Rock.Unity;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Rock
{
    /// <summary>
    /// Describes a reference to an <see cref="InputBinding"/> in an <see cref="InputAction"/>.
    /// </summary>
    [Serializable]
    public struct InputBindingReference
    {
        /// <summary>
        /// nameof keeps these serialized field names correct when a field is renamed.
        /// </summary>
        public const string ActionFieldName = nameof(m_action);
        public const string BindingIdFieldName = nameof(m_bindingId);

        [SerializeField] private InputActionReference m_action;
        [ReadOnlyField] [SerializeField] private GUID m_bindingId;

        /// <summary>
        /// Returns true if this reference is empty.
        /// </summary>
        public bool IsNull => m_action == null || m_bindingId.IsZero;

        /// <summary>
        /// The action reference.
        /// </summary>
        public InputActionReference Action => m_action;

        /// <summary>
        /// The binding id.
        /// </summary>
        public GUID BindingId => m_bindingId;

        /// <summary>
        /// Returns the binding.
        /// </summary>
        public InputBinding Binding
        {
            get
            {
                if (!TryGetBinding(out int index))
                {
                    return default(InputBinding);
                }

                return m_action.action.bindings[index];
            }
        }

        [Validate]
        private ValidationErrors ValidateBinding
        {
            get
            {
                // An empty reference is not an error; only a set reference with an unresolved id
                // is reported.
                if (!IsNull && !TryGetBinding(out int bindingIndex))
                {
                    return $"Binding '{m_bindingId.ToString()}' not found in {m_action.name} action";
                }

                return ValidationErrors.None;
            }
        }

        public InputBindingReference(InputActionReference action, GUID bindingId)
        {
            m_action = action;
            m_bindingId = bindingId;
        }

        /// <summary>
        /// Finds the index of the binding in the action.
        /// </summary>
        public bool TryGetBinding(out int bindingIndex)
        {
            // The index is -1 whenever no action is set.
            bindingIndex = -1;

            if (m_action == null)
            {
                return false;
            }

            return m_action.action.TryFindBinding(m_bindingId, out bindingIndex);
        }

        public bool TryGetBinding(out int bindingIndex, out InputBinding binding)
        {
            if (TryGetBinding(out bindingIndex))
            {
                // Reads the binding at the index that was just found.
                binding = m_action.action.bindings[bindingIndex];
                return true;
            }
            else
            {
                binding = default(InputBinding);
                return false;
            }
        }
    }
}
