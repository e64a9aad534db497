// Stand-in for the Unity engine's UnityEngine.Timeline.ClipCaps: clip capability flags.
using System;

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps
    {
        Looping = 1 << 0,
        Blending = 1 << 4,
    }
}
