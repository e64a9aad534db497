/*
 * Deactivates a target GameObject when the particle system on this object stops. Unity sends
 * OnParticleSystemStopped only when the system's stop action is Callback, which the second
 * validation checks. The first validation checks that a particle system is present.
 */
using Rock.Unity;
namespace UnityEngine
{
    public class ParticleSystemDisableOnStop : MonoBehaviour
    {
        [NotNull, SerializeField] private GameObject m_target;

        [Validate("Component must be on GameObject with ParticleSystem")]
        private bool HasParticleSystem => TryGetComponent<ParticleSystem>(out _);

        [Validate("ParticleSystem StopAction must be set to Callback")]
        private bool ValidateEffects => !TryGetComponent(out ParticleSystem system) ||
                                        system.main.stopAction == ParticleSystemStopAction.Callback;

        private void OnParticleSystemStopped()
        {
            m_target.SetActive(false);
        }
    }
}
