/*
 * PropertyAttribute that records a single AnimatorControllerParameterType, such as Float or
 * Trigger, given at construction.
 */
using UnityEngine;

namespace Rock.Unity
{
    public class AnimatorParameterAttribute : PropertyAttribute
    {
        public AnimatorControllerParameterType ParameterType;

        public AnimatorParameterAttribute(AnimatorControllerParameterType parameterType)
        {
            ParameterType = parameterType;
        }
    }
}
