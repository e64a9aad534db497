// Stand-in for the Unity engine's UnityEngine.FindObjectsSortMode: only the members that src/ calls.
namespace UnityEngine
{
    public enum FindObjectsSortMode
    {
        None = 0,
    }
}
