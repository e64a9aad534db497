// Stand-in for the Unity engine's UnityEngine.Animations.RotationConstraint: holds its sources and settings; the
// object is not turned.
using System.Collections.Generic;

namespace UnityEngine.Animations
{
    public class RotationConstraint : Behaviour
    {
        public List<ConstraintSource> sources { get; } = new List<ConstraintSource>();

        public Vector3 rotationOffset { get; set; }

        public Axis rotationAxis { get; set; }

        public bool constraintActive { get; set; }

        public bool locked { get; set; }

        public int AddSource(ConstraintSource source)
        {
            sources.Add(source);
            return sources.Count - 1;
        }
    }
}
