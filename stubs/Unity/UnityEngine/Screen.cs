// Stand-in for the Unity engine's UnityEngine.Screen: the size of the player window, held (the host sets it; 1920x1080 by default).
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// These can be set here, unlike Unity, where the screen size is read-only.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }
}
