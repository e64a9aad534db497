// Stand-in for the Unity engine's UnityEngine.Timeline.TimelineClip: a clip of a track and its asset.
namespace UnityEngine.Timeline
{
    public class TimelineClip
    {
        public Object asset { get; set; }
    }
}
