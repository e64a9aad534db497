// Stand-in for the Unity engine's UnityEngine.Timeline.ITimelineClipAsset: a clip asset's capabilities.
namespace UnityEngine.Timeline
{
    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }
}
