// Stand-in for the Unity engine's UnityEngine.WaitForEndOfFrame: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>Resumes a coroutine at the end of the frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
