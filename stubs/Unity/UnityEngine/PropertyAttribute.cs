// Stand-in for the Unity engine's UnityEngine.PropertyAttribute: only the members that src/ calls.
using System;

namespace UnityEngine
{
    /// <summary>Base of the inspector attributes placed on serialized fields.</summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }
}
