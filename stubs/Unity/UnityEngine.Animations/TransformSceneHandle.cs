// Stand-in for the Unity engine's UnityEngine.Animations.TransformSceneHandle: reads a bound scene transform; valid while the transform lives.
namespace UnityEngine.Animations
{
    public struct TransformSceneHandle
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
