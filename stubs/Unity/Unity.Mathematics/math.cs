// Stand-in for the Unity.Mathematics package's math: only the functions that src/ calls.
namespace Unity.Mathematics
{
    public static class math
    {
        public static float lengthsq(float3 x)
        {
            return x.x * x.x + x.y * x.y + x.z * x.z;
        }
    }
}
