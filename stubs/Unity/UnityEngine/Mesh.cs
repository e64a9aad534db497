// Stand-in for the Unity engine's UnityEngine.Mesh: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>A mesh asset.</summary>
    public sealed class Mesh : Object
    {
    }
}
