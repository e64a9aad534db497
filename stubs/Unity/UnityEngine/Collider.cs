// Stand-in for the Unity engine's UnityEngine.Collider: holds the state that src/ sets; no physics runs.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
}
