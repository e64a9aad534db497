// Stand-in for the Unity engine's UnityEngine.Animations.TransformStreamHandle: reads a bound transform of the Animator's hierarchy; valid while the transform lives.
namespace UnityEngine.Animations
{
    public struct TransformStreamHandle
    {
        internal Transform m_transform;

        public bool IsValid(AnimationStream stream) => m_transform != null;

        public Vector3 GetPosition(AnimationStream stream) => m_transform.position;

        public void GetGlobalTR(AnimationStream stream, out Vector3 position, out Quaternion rotation)
        {
            position = m_transform.position;
            rotation = m_transform.rotation;
        }
    }
}
