// Stand-in for the Unity engine's UnityEngine.LogType: only the members that src/ calls.
namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }
}
