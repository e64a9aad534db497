// Stand-in for the Unity engine's UnityEngine.ParticleSystem: holds the emission state that src/ sets; no particles are simulated.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool m_emissionEnabled = true;

        public EmissionModule emission => new EmissionModule(this);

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
