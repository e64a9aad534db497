// Stand-in for the Unity engine's UnityEngine.Ray: only the members that src/ calls.
using System;

namespace UnityEngine
{
    /// <summary>Half-line from origin along a normalized direction.</summary>
    [Serializable]
    public struct Ray
    {
        private Vector3 m_origin;
        private Vector3 m_direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_origin = origin;
            m_direction = direction.normalized;
        }

        public Vector3 origin => m_origin;

        public Vector3 direction => m_direction;
    }
}
