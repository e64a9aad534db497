// Stand-in for the Unity engine's UnityEngine.RangeInt: only the members that src/ calls.
using System;

namespace UnityEngine
{
    /// <summary>Range of integers given by start and length.</summary>
    [Serializable]
    public struct RangeInt
    {
        public int start;
        public int length;

        public RangeInt(int start, int length)
        {
            this.start = start;
            this.length = length;
        }
    }
}
