// Stand-in for the Unity engine's UnityEngine.Events.UnityEvent: runtime listeners only (no persistent, inspector-set calls).
namespace UnityEngine.Events
{
    [System.Serializable]
    public class UnityEvent
    {
        private UnityAction m_listeners;

        public void AddListener(UnityAction call) => m_listeners += call;

        public void Invoke() => m_listeners?.Invoke();
    }

    [System.Serializable]
    public class UnityEvent<T0>
    {
        private UnityAction<T0> m_listeners;

        public void AddListener(UnityAction<T0> call) => m_listeners += call;

        /// <summary>
        /// Removes one added copy of the listener; Unity's removes every copy.
        /// </summary>
        public void RemoveListener(UnityAction<T0> call) => m_listeners -= call;

        public void Invoke(T0 arg0) => m_listeners?.Invoke(arg0);
    }
}
