// Stand-in for the Input System package's InputAction: bindings kept in its map, controls resolved from the effective
// paths, bindingMask and the map's devices, and phases driven by control values and interactions.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public sealed class InputAction
    {
        internal readonly InputActionMap m_map;
        private readonly bool m_isSingleton;
        private readonly List<ResolvedControl> m_resolved = new List<ResolvedControl>();
        private InputBinding? m_bindingMask;
        private ResolvedControl m_timeoutControl;
        private double m_timeoutTime;
        private int m_performedFrame = -1;

        /// <summary>A singleton action (no map); binding is an optional path.</summary>
        public InputAction(string name = null, string binding = null) : this(name, new InputActionMap(null), true)
        {
            if (binding != null)
            {
                AddBinding(new InputBinding { path = binding });
            }
        }

        internal InputAction(string name, InputActionMap map, bool isSingleton)
        {
            this.name = name;
            id = Guid.NewGuid();
            m_map = map;
            m_isSingleton = isSingleton;
            map.m_actions.Add(this);
        }

        public string name { get; }

        public Guid id { get; }

        public InputActionMap actionMap => m_isSingleton ? null : m_map;

        public ReadOnlyArray<InputBinding> bindings => BindingIndices().Select(i => m_map.m_bindings[i]).ToArray();

        public InputBinding? bindingMask
        {
            get => m_bindingMask;
            set
            {
                m_bindingMask = value;
                InputSystem.BindingsChanged();
            }
        }

        public InputActionPhase phase { get; private set; }

        public bool enabled => InputSystem.s_enabledActions.Contains(this);

        /// <summary>True in the frame in which the action was last performed.</summary>
        public bool triggered => m_performedFrame == Time.frameCount;

        public event Action<CallbackContext> performed;

        /// <summary>Adds a binding of this action (a new id when it has none).</summary>
        public void AddBinding(InputBinding binding)
        {
            binding.action = name;
            binding.id = binding.id == Guid.Empty ? Guid.NewGuid() : binding.id;
            m_map.m_bindings.Add(binding);
            InputSystem.BindingsChanged();
        }

        public void Enable()
        {
            if (!enabled)
            {
                InputSystem.s_enabledActions.Add(this);
                Resolve();
            }
        }

        public void Disable()
        {
            InputSystem.s_enabledActions.Remove(this);
            // Only the phase is reset and the timeout dropped, with no callback; Unity's Disable
            // cancels an action in progress and raises canceled.
            Cancel();
        }

        /// <summary>Indices in the map's bindings of the bindings that trigger this action.</summary>
        internal List<int> BindingIndices()
        {
            List<int> indices = new List<int>();
            for (int i = 0; i < m_map.m_bindings.Count; i++)
            {
                if (string.Equals(m_map.m_bindings[i].action, name, StringComparison.OrdinalIgnoreCase))
                {
                    indices.Add(i);
                }
            }
            return indices;
        }

        internal void Resolve()
        {
            m_resolved.Clear();
            foreach (int index in BindingIndices())
            {
                InputBinding binding = m_map.m_bindings[index];
                // Composite heads are skipped, so any part bindings that name this action resolve
                // as independent controls, whereas Unity reads the parts together through their
                // composite.
                if (binding.isComposite || string.IsNullOrEmpty(binding.effectivePath) || (m_bindingMask.HasValue && !m_bindingMask.Value.Matches(binding)))
                {
                    continue;
                }
                foreach (InputDevice device in m_map.devices ?? InputSystem.devices)
                {
                    InputControl control = device.Resolve(binding.effectivePath);
                    if (control != null)
                    {
                        m_resolved.Add(new ResolvedControl { Action = this, Control = control, Interaction = CreateInteraction(binding.interactions) });
                    }
                }
            }
        }

        /// <summary>The first interaction of the list, its public fields set from the parameters; null for none.</summary>
        private static IInputInteraction CreateInteraction(string interactions)
        {
            foreach (NameAndParameters item in NameAndParameters.ParseMultiple(interactions))
            {
                Type type = InputSystem.FindInteraction(item.name);
                IInputInteraction interaction = (IInputInteraction)Activator.CreateInstance(type);
                foreach (NamedValue parameter in item.parameters)
                {
                    var field = type.GetField(parameter.name);
                    field.SetValue(interaction, Convert.ChangeType(parameter.value.ToSingle(), field.FieldType));
                }
                // Any interactions after the first are ignored, unlike Unity, which evaluates each
                // interaction on a binding in order.
                return interaction;
            }
            return null;
        }

        internal void OnControlChanged(InputControl control)
        {
            foreach (ResolvedControl resolved in m_resolved.ToArray())
            {
                if (resolved.Control == control)
                {
                    Process(resolved, false);
                }
            }
        }

        internal void CheckTimeout(double now)
        {
            if (m_timeoutControl != null && now >= m_timeoutTime)
            {
                ResolvedControl resolved = m_timeoutControl;
                m_timeoutControl = null;
                Process(resolved, true);
            }
        }

        /// <summary>Through the interaction; without one, a press past the press point performs and a release cancels.</summary>
        private void Process(ResolvedControl resolved, bool timerHasExpired)
        {
            if (resolved.Interaction != null)
            {
                InputInteractionContext context = new InputInteractionContext(resolved, timerHasExpired);
                resolved.Interaction.Process(ref context);
            }
            else if (phase == InputActionPhase.Waiting && resolved.Control.IsActuated(InputSystem.settings.defaultButtonPressPoint))
            {
                Perform(false);
            }
            else if (phase != InputActionPhase.Waiting && !resolved.Control.IsActuated(InputSystem.settings.defaultButtonPressPoint * InputSystem.settings.buttonReleaseThreshold))
            {
                Cancel();
            }
        }

        internal void Perform(bool stayStarted)
        {
            phase = InputActionPhase.Performed;
            m_performedFrame = Time.frameCount;
            // Only performed exists and is raised here; Unity's action also has started and
            // canceled callbacks.
            performed?.Invoke(new CallbackContext(this));
            phase = stayStarted ? InputActionPhase.Started : InputActionPhase.Performed;
        }

        internal void SetTimeout(ResolvedControl resolved, float seconds)
        {
            m_timeoutControl = resolved;
            m_timeoutTime = Time.realtimeSinceStartup + seconds;
        }

        internal void Cancel()
        {
            // Goes straight back to Waiting; Unity's InputActionPhase also has Canceled and
            // Disabled, which this stub's enum lacks.
            phase = InputActionPhase.Waiting;
            m_timeoutControl = null;
        }

        internal sealed class ResolvedControl
        {
            public InputAction Action;
            public InputControl Control;
            public IInputInteraction Interaction;
        }

        /// <summary>
        /// Carries only the action, unlike Unity's context, which also exposes the control, phase,
        /// time and ReadValue.
        /// </summary>
        public struct CallbackContext
        {
            internal CallbackContext(InputAction action)
            {
                this.action = action;
            }

            public InputAction action { get; }
        }
    }
}
