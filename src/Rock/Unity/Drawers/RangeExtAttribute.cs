/*
 * Sealed, field-only PropertyAttribute that stores a float min and max, plus a GUIContent label
 * for each end.
 */
using System;
using UnityEngine;

namespace Rock.Unity
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeExtAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;
        public readonly GUIContent minLabel;
        public readonly GUIContent maxLabel;

        public RangeExtAttribute(float min, float max, string minLabel = null, string maxLabel = null)
        {
            this.min = min;
            this.max = max;
            // A GUIContent is built even from a null label, so minLabel and maxLabel are never
            // null references.
            this.minLabel = new GUIContent(minLabel);
            this.maxLabel = new GUIContent(maxLabel);
        }
    }
}
