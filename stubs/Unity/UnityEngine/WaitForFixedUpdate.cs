// Stand-in for the Unity engine's UnityEngine.WaitForFixedUpdate: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>Resumes a coroutine after the next FixedUpdate step.</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
