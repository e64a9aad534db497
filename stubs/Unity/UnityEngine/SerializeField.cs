// Stand-in for the Unity engine's UnityEngine.SerializeField: state only.
using System;

namespace UnityEngine
{
    /// <summary>Marks a private field as serialized.</summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class SerializeField : Attribute
    {
    }
}
