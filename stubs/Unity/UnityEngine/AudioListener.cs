// Stand-in for the Unity engine's UnityEngine.AudioListener: holds the global pause state.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }
}
