// Stand-in for the Unity engine's UnityEngine.QualitySettings: holds what the code sets.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
