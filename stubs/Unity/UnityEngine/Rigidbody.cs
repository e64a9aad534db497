// Stand-in for the Unity engine's UnityEngine.Rigidbody: forces change the held velocity (of a body of mass 1); no simulation runs.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        /// <summary>Pushes the body away from the explosion (lowered by upwardsModifier), fading to 0 at radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            var offset = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float strength = explosionForce * Mathf.Clamp01(1 - offset.magnitude / explosionRadius);
            velocity += offset.normalized * strength;
        }
    }
}
