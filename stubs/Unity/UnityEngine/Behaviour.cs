// Stand-in for the Unity engine's UnityEngine.Behaviour: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>A component that can be enabled; toggling runs OnEnable/OnDisable on scripts.</summary>
    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    if (this is MonoBehaviour behaviour)
                    {
                        ScriptRunner.UpdateEnabledState(behaviour);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
    }
}
