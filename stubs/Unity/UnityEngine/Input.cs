// Stand-in for the Unity engine's UnityEngine.Input: the pointer position, set by the host or a test.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }
}
