// Stand-in for the Unity.Mathematics package's RigidTransform: only the members that src/ calls.
using System;

namespace Unity.Mathematics
{
    /// <summary>Rotation and translation.</summary>
    [Serializable]
    public struct RigidTransform
    {
        public quaternion rot;
        public float3 pos;

        public RigidTransform(quaternion rotation, float3 translation)
        {
            rot = rotation;
            pos = translation;
        }
    }
}
