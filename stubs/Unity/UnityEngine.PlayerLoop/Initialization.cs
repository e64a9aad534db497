// Stand-in for the Unity engine's UnityEngine.PlayerLoop.Initialization: player loop marker.
namespace UnityEngine.PlayerLoop
{
    public struct Initialization
    {
    }
}
