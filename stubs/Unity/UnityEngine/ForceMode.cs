// Stand-in for the Unity engine's UnityEngine.ForceMode: how a force applies to a Rigidbody.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
    }
}
