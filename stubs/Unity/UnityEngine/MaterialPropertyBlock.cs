// Stand-in for the Unity engine's UnityEngine.MaterialPropertyBlock: src only names the type.
namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
    }
}
