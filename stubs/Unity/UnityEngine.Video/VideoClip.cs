// Stand-in for the Unity engine's UnityEngine.Video.VideoClip: a video asset's frame size (nothing is decoded).
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public uint width { get; set; }

        public uint height { get; set; }
    }
}
