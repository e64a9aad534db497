// Stand-in for the Unity engine's UnityEngine.AudioSettings: the audio clock, advanced by the frame runner (unscaled).
namespace UnityEngine
{
    public static class AudioSettings
    {
        public static double dspTime => Time.s_unscaledTime;
    }
}
