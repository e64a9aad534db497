// Stand-in for the Unity engine's UnityEngine.Animations.PositionConstraint: holds its sources and settings; the
// object is not moved.
using System.Collections.Generic;

namespace UnityEngine.Animations
{
    public class PositionConstraint : Behaviour
    {
        public List<ConstraintSource> sources { get; } = new List<ConstraintSource>();

        public Vector3 translationOffset { get; set; }

        public Axis translationAxis { get; set; }

        public bool constraintActive { get; set; }

        public bool locked { get; set; }

        public int AddSource(ConstraintSource source)
        {
            sources.Add(source);
            return sources.Count - 1;
        }
    }
}
