// Stand-in for the Unity engine's UnityEngine.YieldInstruction: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>Base of the engine's yield instructions.</summary>
    public class YieldInstruction
    {
    }
}
