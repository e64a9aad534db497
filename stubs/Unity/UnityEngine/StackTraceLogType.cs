// Stand-in for the Unity engine's UnityEngine.StackTraceLogType: only the members that src/ calls.
namespace UnityEngine
{
    public enum StackTraceLogType
    {
        None = 0,
        ScriptOnly = 1,
        Full = 2,
    }
}
