// Stand-in for the Unity engine's UnityEngine.LogType: only the members that src/ calls.
namespace UnityEngine
{
    public enum LogType
    {
        Log = 3,
    }
}
