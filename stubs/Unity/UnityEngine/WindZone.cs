// Stand-in for the Unity engine's UnityEngine.WindZone: holds the wind strength that scripts set.
namespace UnityEngine
{
    public class WindZone : Component
    {
        public float windMain { get; set; } = 1f;
    }
}
