// Stand-in for the Unity engine's UnityEngine.ParticleSystem: holds the emission state, play state and time that src/ sets; no particles are simulated.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool m_emissionEnabled = true;

        public EmissionModule emission => new EmissionModule(this);

        public bool isPlaying { get; private set; }

        public bool isPaused { get; private set; }

        public float time { get; set; }

        public void Play(bool withChildren) => Apply(withChildren, s => (s.isPlaying, s.isPaused) = (true, false));

        public void Pause(bool withChildren) => Apply(withChildren, s => (s.isPlaying, s.isPaused) = (false, true));

        /// <summary>No particles are simulated, so stopping (with or without clearing) only ends play.</summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => Apply(withChildren, s => (s.isPlaying, s.isPaused) = (false, false));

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
    }
}
