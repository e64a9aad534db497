/*
 * PropertyAttribute that stores an ObjectType, which is UnityEngine.Object when the parameterless
 * constructor is used.
 */
using System;
using UnityEngine;

namespace Rock.Unity
{
    public class GuidObjectAttribute : PropertyAttribute
    {
        public Type ObjectType;

        public GuidObjectAttribute() : this(typeof(UnityEngine.Object))
        {
        }

        public GuidObjectAttribute(Type objectType)
        {
            ObjectType = objectType;
        }
    }
}
