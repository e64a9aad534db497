// Stand-in for the Unity engine's UnityEngine.Sprites namespace: src/ imports it without calling into it.
namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
    }
}
