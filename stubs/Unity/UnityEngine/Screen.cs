// Stand-in for the Unity engine's UnityEngine.Screen: the size of the player window, held.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }
}
