/*
 * Plays every listed particle system when this component is enabled and stops each one when it is
 * disabled. The validation requires play-on-awake to be off, so the systems start through this
 * component's enable rather than on their own.
 */
using Rock.Unity;
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystemPlayer : MonoBehaviour
    {
        [NotNull, SerializeField] private ParticleSystem[] m_particleSystems = EmptyArray<ParticleSystem>.Value;

        [Validate("Play on Awake should be disabled for ParticleSystems")]
        protected bool ValidatePlayInAwake => m_particleSystems.All(s => s == null || !s.main.playOnAwake);

        private void OnEnable()
        {
            foreach (var system in m_particleSystems)
                system.Play();
        }

        private void OnDisable()
        {
            foreach (var system in m_particleSystems)
                system.Stop();
        }
    }
}
