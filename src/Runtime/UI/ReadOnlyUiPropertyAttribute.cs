using System;

/// <summary>
///     Add to types that are read-only inside the graph.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class ReadOnlyUiPropertyAttribute : Attribute
{
}
