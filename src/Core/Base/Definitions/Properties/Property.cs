using Rock.Unity;
using System;
using UnityEngine;

/// <summary>Base class for all properties.</summary>
public abstract class Property : Definition
{
    /// <summary>Gets owning type of the property.</summary>
    public abstract PropertyType Type { get; }

    /// <summary>Gets name (readable string for UI).</summary>
    public abstract string Name { get; }

    /// <summary>Gets description (additional readable string for UI).</summary>
    public abstract string Description { get; }

    /// <summary>Returns value of specific property as a readable text.</summary>
    public abstract void FormatValue(PropertyStorage value, System.Text.StringBuilder output);

    /// <summary>Gets a value indicating whether the property is internal and should not be visible to player.</summary>
    public bool IsInternal => Type.HasMetaData("Internal");

    /// <summary>Gets debugging name.</summary>
    public virtual string DebugName => name;
}
