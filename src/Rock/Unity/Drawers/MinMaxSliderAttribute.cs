/*
 * PropertyAttribute that stores readonly Min and Max bounds exactly as they are passed.
 */
using UnityEngine;

namespace Rock.Unity
{
    public class MinMaxSliderAttribute : PropertyAttribute
    {
        public readonly float Min;
        public readonly float Max;

        public MinMaxSliderAttribute(float min, float max)
        {
            Min = min;
            Max = max;
        }
    }
}
