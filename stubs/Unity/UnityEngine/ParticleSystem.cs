// Stand-in for the Unity engine's UnityEngine.ParticleSystem: holds the emission, main and trigger state, play state and time that
// src/ sets; no particles are simulated. Stopping sends OnParticleSystemStopped when stopAction is Callback.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool m_emissionEnabled = true;
        private bool m_playOnAwake = true;
        private ParticleSystemStopAction m_stopAction;
        private System.Collections.Generic.List<Component> m_triggerColliders = new System.Collections.Generic.List<Component>();

        public EmissionModule emission => new EmissionModule(this);

        public MainModule main => new MainModule(this);

        public TriggerModule trigger => new TriggerModule(this);

        public bool isPlaying { get; private set; }

        public bool isPaused { get; private set; }

        public float time { get; set; }

        public void Play(bool withChildren = true) => Apply(withChildren, s => (s.isPlaying, s.isPaused) = (true, false));

        public void Pause(bool withChildren) => Apply(withChildren, s => (s.isPlaying, s.isPaused) = (false, true));

        /// <summary>No particles are simulated, so stopping (with or without clearing) only ends play.</summary>
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            Apply(withChildren, s =>
            {
                bool wasPlaying = s.isPlaying;
                (s.isPlaying, s.isPaused) = (false, false);
                if (wasPlaying && s.m_stopAction == ParticleSystemStopAction.Callback)
                {
                    foreach (var behaviour in s.gameObject.GetComponents<MonoBehaviour>())
                    {
                        ScriptRunner.SendMessage(behaviour, "OnParticleSystemStopped");
                    }
                }
            });
        }

        /// <summary>Removes the particles: the stand-in simulates none, so there is nothing to remove.</summary>
        public void Clear(bool withChildren)
        {
        }

        /// <summary>Fast-forwards by t (from 0 when restart) and leaves the systems paused, as in Unity.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            Apply(withChildren, s =>
            {
                s.time = restart ? t : s.time + t;
                (s.isPlaying, s.isPaused) = (false, true);
            });
        }

        private void Apply(bool withChildren, System.Action<ParticleSystem> action)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                action(system);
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
