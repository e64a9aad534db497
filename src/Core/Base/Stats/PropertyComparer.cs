using Rock;
using System;
using System.Collections.Generic;

/// <summary>A comparer for the properties.</summary>
/// <remarks>Uses ascending AssetId order and considers null property as maximum value.</remarks>
public class PropertyComparer : IComparer<PropertyItem>, IComparer<Property>
{
    /// <summary>Instance of PropertyComparer.</summary>
    public static readonly PropertyComparer Instance = new PropertyComparer();

    /// <inheritdoc/>
    public int Compare(Property x, Property y)
    {
        var xValue = x != null ? x.AssetId : GUID.MaxValue;
        var yValue = y != null ? y.AssetId : GUID.MaxValue;
        return xValue.CompareTo(yValue);
    }

    /// <inheritdoc/>
    public int Compare(PropertyItem x, PropertyItem y)
    {
        return Compare(x.Property, y.Property);
    }
}
