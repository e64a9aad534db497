// Stand-in for the Unity engine's UnityEngine.PlayerLoop.PreUpdate: player loop marker and its input update step.
namespace UnityEngine.PlayerLoop
{
    public struct PreUpdate
    {
        public struct NewInputUpdate
        {
        }
    }
}
