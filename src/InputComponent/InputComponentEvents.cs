/*
 * Forwards the Input System "performed" callbacks of configured actions to UnityEvents, but only
 * while the linked InputComponent has input. Each element subscribes on enable and unsubscribes on
 * disable, using one handler delegate stored in that element.
 */
using Rock.Unity;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Events;
using System;

namespace Rock
{
    public class InputComponentEvents : MonoBehaviour
    {
        [NotNull]
        [SerializeField] private InputComponent m_inputComponent;

        [SerializeField] private Element[] m_events = EmptyArray<Element>.Value;

        private void OnEnable()
        {
            // Indexing, not foreach, is required here: Subscribe writes m_handler into the struct,
            // and a foreach variable would be a copy, so the stored delegate would be lost.
            for (int i = 0; i < m_events.Length; i++)
            {
                m_events[i].Subscribe(this);
            }
        }

        private void OnDisable()
        {
            foreach (var ev in m_events)
            {
                ev.Unsubscribe();
            }
        }

        /// <summary>
        /// Drops the callback when the component lacks input, so lower-priority or blocked
        /// consumers do not react.
        /// </summary>
        private void HandleEvent(InputAction.CallbackContext context, UnityEvent<InputAction.CallbackContext> handler)
        {
            if (m_inputComponent.HasInput)
            {
                handler.Invoke(context);
            }
        }

        [Serializable]
        public struct Element
        {
            [NotNull]
            public InputActionReference Action;
            public UnityEvent<InputAction.CallbackContext> Event;

            private Action<InputAction.CallbackContext> m_handler;

            public void Subscribe(InputComponentEvents component)
            {
                // The delegate is created once and reused, so Unsubscribe removes the same
                // instance that was added.
                if (m_handler == null)
                {
                    // A lambda inside a struct cannot capture this, so the event is copied to a
                    // local first.
                    var localEvent = Event;
                    m_handler = context => component.HandleEvent(context, localEvent);
                }

                Action.action.performed += m_handler;
            }

            public void Unsubscribe()
            {
                Action.action.performed -= m_handler;
            }
        }
    }
}
