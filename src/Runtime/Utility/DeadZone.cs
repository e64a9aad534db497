/*
 * A pair of lower and upper thresholds with copy-returning modifiers. Default is all zeros.
 */
using System;
using UnityEngine;

namespace Rock
{
    /// <summary>
    /// Dead zone.
    /// </summary>
    [Serializable]
    public struct DeadZone
    {
        public static readonly DeadZone Default;

        public float Min;
        public float Max;

        public DeadZone(float min, float max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// Builds a symmetric zone: for example, 0.1 gives Min 0.1 and Max 0.9.
        /// </summary>
        public DeadZone WithMinMax(float min) => new DeadZone(min, 1f - min);
        public DeadZone WithMin(float min) => new DeadZone(min, Max);
        public DeadZone WithMax(float max) => new DeadZone(Min, max);
    }
}
