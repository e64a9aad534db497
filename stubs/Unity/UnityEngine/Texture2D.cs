// Stand-in for the Unity engine's UnityEngine.Texture2D: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>A 2D texture asset.</summary>
    public class Texture2D : Texture
    {
    }
}
