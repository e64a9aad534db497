// Stand-in for the Unity.Mathematics package's bool2: only the members that src/ calls.
namespace Unity.Mathematics
{
    public struct bool2
    {
        public bool x;
        public bool y;

        public bool2(bool x, bool y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
