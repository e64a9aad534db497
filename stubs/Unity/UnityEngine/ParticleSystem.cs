// Stand-in for the Unity engine's UnityEngine.ParticleSystem: holds the play, emission, main and trigger state that
// src/ sets; no particles are simulated. Stop sends OnParticleSystemStopped when stopAction is Callback.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool m_emissionEnabled = true;
        private bool m_playOnAwake = true;
        private ParticleSystemStopAction m_stopAction;
        private System.Collections.Generic.List<Component> m_triggerColliders = new System.Collections.Generic.List<Component>();

        public bool isPlaying { get; private set; }

        public EmissionModule emission => new EmissionModule(this);

        public MainModule main => new MainModule(this);

        public TriggerModule trigger => new TriggerModule(this);

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            if (!isPlaying)
            {
                return;
            }
            isPlaying = false;
            if (m_stopAction == ParticleSystemStopAction.Callback)
            {
                foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>())
                {
                    ScriptRunner.SendMessage(behaviour, "OnParticleSystemStopped");
                }
            }
        }

        /// <summary>A proxy whose setters write through to its particle system, as in Unity.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem m_system;

            internal EmissionModule(ParticleSystem system)
            {
                m_system = system;
            }

            public bool enabled
            {
                get => m_system.m_emissionEnabled;
                set => m_system.m_emissionEnabled = value;
            }
        }

        /// <summary>A proxy whose setters write through to its particle system, as in Unity.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem m_system;

            internal MainModule(ParticleSystem system)
            {
                m_system = system;
            }

            public bool playOnAwake
            {
                get => m_system.m_playOnAwake;
                set => m_system.m_playOnAwake = value;
            }

            public ParticleSystemStopAction stopAction
            {
                get => m_system.m_stopAction;
                set => m_system.m_stopAction = value;
            }
        }

        /// <summary>A proxy to the system's trigger collider slots.</summary>
        public struct TriggerModule
        {
            private readonly ParticleSystem m_system;

            internal TriggerModule(ParticleSystem system)
            {
                m_system = system;
            }

            public void SetCollider(int index, Component collider)
            {
                while (m_system.m_triggerColliders.Count <= index)
                {
                    m_system.m_triggerColliders.Add(null);
                }
                m_system.m_triggerColliders[index] = collider;
            }

            public Component GetCollider(int index) => index < m_system.m_triggerColliders.Count ? m_system.m_triggerColliders[index] : null;
        }
    }
}
