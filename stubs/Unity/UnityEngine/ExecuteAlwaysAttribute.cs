// Stand-in for the Unity engine's UnityEngine.ExecuteAlwaysAttribute: only the members that src/ calls.
using System;

namespace UnityEngine
{
    /// <summary>Marks a MonoBehaviour that also runs in edit mode.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteAlwaysAttribute : Attribute
    {
    }
}
