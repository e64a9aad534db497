/*
 * Field-only RefTypeAttribute with component selection switched on. allowGameObject selects
 * UnityEngine.Object as the type, and otherwise Component is used. The defaults are
 * allowGameObject true and nullable true.
 */
using System;
using UnityEngine;

namespace Rock.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ComponentSelectAttribute : RefTypeAttribute
    {
        public ComponentSelectAttribute() : this(true)
        {
        }

        public ComponentSelectAttribute(bool allowGameObject) : this(allowGameObject, true)
        {
        }

        public ComponentSelectAttribute(bool allowGameObject, bool nullable) : base(allowGameObject ? typeof(UnityEngine.Object) : typeof(Component), nullable, true)
        {
        }
    }
}
