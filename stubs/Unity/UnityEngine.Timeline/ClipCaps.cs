// Stand-in for the Unity engine's UnityEngine.Timeline.ClipCaps: clip capability flags.
using System;

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps
    {
        None = 0,
        Looping = 1 << 0,
        Blending = 1 << 4,
    }
}
