// Stand-in for the Unity engine's UnityEngine.PlayerLoop.PreUpdate: player loop marker.
namespace UnityEngine.PlayerLoop
{
    public struct PreUpdate
    {
    }
}
