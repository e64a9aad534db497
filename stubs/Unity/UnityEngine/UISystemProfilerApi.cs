// Stand-in for the Unity engine's UnityEngine.UISystemProfilerApi: profiler markers; there is no profiler to record them.
namespace UnityEngine
{
    public static class UISystemProfilerApi
    {
        /// <summary>
        /// Records nothing in this stub, unlike Unity, which adds a UI profiler marker.
        /// </summary>
        public static void AddMarker(string name, Object obj)
        {
        }
    }
}
