// Stand-in for the Unity engine's UnityEngine.Plane: only the members that src/ calls.
using System;

namespace UnityEngine
{
    /// <summary>Plane of points p with Dot(normal, p) + distance == 0.</summary>
    [Serializable]
    public struct Plane
    {
        private Vector3 m_normal;
        private float m_distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_normal = Vector3.Normalize(inNormal);
            m_distance = -Vector3.Dot(m_normal, inPoint);
        }

        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(m_normal, point) + m_distance;

        public Vector3 ClosestPointOnPlane(Vector3 point) => point - m_normal * GetDistanceToPoint(point);
    }
}
