// Stand-in for the Unity engine's UnityEngine.Animations.ConstraintSource: a constraint's source transform and weight.
namespace UnityEngine.Animations
{
    public struct ConstraintSource
    {
        public Transform sourceTransform { get; set; }

        public float weight { get; set; }
    }
}
