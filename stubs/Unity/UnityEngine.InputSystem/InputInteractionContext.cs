// Stand-in for the Input System package's InputInteractionContext: what an interaction sees of its control and drives of its action.
namespace UnityEngine.InputSystem
{
    public struct InputInteractionContext
    {
        private readonly InputAction.ResolvedControl m_resolved;

        internal InputInteractionContext(InputAction.ResolvedControl resolved, bool timerHasExpired)
        {
            m_resolved = resolved;
            this.timerHasExpired = timerHasExpired;
        }

        public InputAction action => m_resolved.Action;

        public InputControl control => m_resolved.Control;

        public InputActionPhase phase => action.phase;

        public bool timerHasExpired { get; }

        public bool ControlIsActuated(float threshold = 0) => control.IsActuated(threshold);

        public void PerformedAndStayStarted() => action.Perform(true);

        public void SetTimeout(float seconds) => action.SetTimeout(m_resolved, seconds);

        public void Canceled() => action.Cancel();
    }
}
