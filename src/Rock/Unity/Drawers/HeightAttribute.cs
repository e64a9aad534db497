/*
 * PropertyAttribute that stores a Height, which is 24 when no value is given.
 */
using UnityEngine;

namespace Rock.Unity
{
    public class HeightAttribute : PropertyAttribute
    {
        public float Height;

        public HeightAttribute(float height = 24f)
        {
            Height = height;
        }
    }
}
