// Stand-in for the Unity engine's TransformAccess: a job's view of one Transform, reading its live world position.
namespace UnityEngine.Jobs
{
    public struct TransformAccess
    {
        private readonly Transform m_Transform;

        internal TransformAccess(Transform transform)
        {
            m_Transform = transform;
        }

        /// <summary>False once the Transform is destroyed.</summary>
        public bool isValid => m_Transform != null;

        public Vector3 position => m_Transform.position;
    }
}
