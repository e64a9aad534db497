/*
 * Field-only PropertyAttribute that holds a name property path and a format string. Both shorter
 * constructors set the format to "{0}", and the parameterless constructor also leaves NameProperty
 * null.
 */
using System;
using UnityEngine;

namespace Rock.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ElementNameAttribute : PropertyAttribute
    {
        public string NameProperty;
        public string FormatString;

        public ElementNameAttribute() : this(null, "{0}")
        {
        }

        public ElementNameAttribute(string nameProperty) : this(nameProperty, "{0}")
        {
        }

        public ElementNameAttribute(string nameProperty, string formatString)
        {
            NameProperty = nameProperty;
            FormatString = formatString;
        }
    }
}
