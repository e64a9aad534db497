// Stand-in for the Unity engine's UnityEngine.Video.VideoPlayer: holds the clip, target texture and playing state.
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public VideoClip clip { get; set; }

        public RenderTexture targetTexture { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
