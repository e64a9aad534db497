// Stand-in for the Unity engine's UnityEngine.PlayerLoop.EarlyUpdate: player loop marker.
namespace UnityEngine.PlayerLoop
{
    public struct EarlyUpdate
    {
    }
}
