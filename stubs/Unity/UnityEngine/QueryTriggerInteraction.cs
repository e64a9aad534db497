// Stand-in for the Unity engine's UnityEngine.QueryTriggerInteraction: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>Whether physics queries report trigger colliders.</summary>
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        /// <summary>
        /// Unity also defines Collide (2), which this stub lacks.
        /// </summary>
        Ignore = 1,
    }
}
