/*
 * PropertyAttribute that stores a definition Type passed at construction and has no other
 * settings.
 */
using System;
using UnityEngine;

namespace Rock.Unity
{
    public class PropertyTypeAttribute : PropertyAttribute
    {
        public Type PropertyDefinitionType;

        public PropertyTypeAttribute(Type propertyDefinitionType)
        {
            PropertyDefinitionType = propertyDefinitionType;
        }
    }
}
