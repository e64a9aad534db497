// Stand-in for the Unity.Mathematics package's math: lengthsq, component-wise clamp and select.
using System;

namespace Unity.Mathematics
{
    public static class math
    {
        public static float lengthsq(float3 x)
        {
            return x.x * x.x + x.y * x.y + x.z * x.z;
        }

        /// <summary>Each component of x clamped into [a, b].</summary>
        public static float2 clamp(float2 x, float2 a, float2 b)
        {
            return new float2(Math.Max(a.x, Math.Min(b.x, x.x)), Math.Max(a.y, Math.Min(b.y, x.y)));
        }

        /// <summary>Per component: b where c is true, else a.</summary>
        public static float2 select(float2 a, float2 b, bool2 c)
        {
            return new float2(c.x ? b.x : a.x, c.y ? b.y : a.y);
        }
    }
}
