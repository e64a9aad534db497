// Stand-in for the Unity.Mathematics package's quaternion: only the members that src/ calls.
#pragma warning disable CS8981 // the package's own lower-case name
using System;

namespace Unity.Mathematics
{
    [Serializable]
    public struct quaternion
    {
        public float4 value;

        public quaternion(float x, float y, float z, float w)
        {
            value = new float4(x, y, z, w);
        }

        public static implicit operator quaternion(UnityEngine.Quaternion q) => new quaternion(q.x, q.y, q.z, q.w);
    }
}
