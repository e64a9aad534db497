/*
 * PropertyAttribute that stores the enum Type passed to its constructor.
 */
using System;
using UnityEngine;

namespace Rock.Unity
{
    public class EnumMaskAttribute : PropertyAttribute
    {
        public Type EnumType;

        public EnumMaskAttribute(Type enumType)
        {
            EnumType = enumType;
        }
    }
}
