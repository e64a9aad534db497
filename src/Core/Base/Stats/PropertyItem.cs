/*
 * Pairs a Property with its raw storage; the constructor converts the incoming value to the
 * property's type, while equality, hashing and text output all go through the property and its
 * type handler.
 */
using System;
using UnityEngine;

/// <summary>Defines a item bundling up a property and its value.</summary>
[Serializable]
public struct PropertyItem : IEquatable<PropertyItem>, IFormattableValue
{
    public Property Property;
    public PropertyStorage Value;

    /// <summary>
    /// A null property yields PropertyType.Null, so the storage can still be wrapped.
    /// </summary>
    public PropertyValue PropertyValue => new PropertyValue(Value, Property != null ? Property.Type : PropertyType.Null);

    public Subformat<PropertyItem> Subformat => this;

    public PropertyItem(Property property, PropertyValue value)
    {
        this.Property = property;
        // Requires a non-null property, since its Type is read to convert the value before only
        // the converted storage is kept.
        this.Value = value.TryConvert(property.Type).Storage;
    }

    public bool Equals(PropertyItem other)
    {
        // Items whose property is null on both sides are equal whatever their storage holds.
        return Property == other.Property && (Property == null || Property.Type.Handler.Equals(Value, other.Value));
    }

    public override bool Equals(object other)
    {
        return other is PropertyItem && this.Equals((PropertyItem)other);
    }

    public override int GetHashCode()
    {
        // Hashes only the property, which stays consistent with Equals because equal items always
        // share the same property.
        return Property != null ? Property.GetHashCode() : 0;
    }

    /// <summary>Gets property value in readable format.</summary>
    /// <returns>Object value of the property item.</returns>
    public object GetStatValue() => PropertyValue.Type.Handler.GetObject(Value);
    
    /// <summary>Tries getting property value in readable format.</summary>
    /// <returns>A value indicating whether the object had been filled.</returns>
    public bool TryGetStatValue(out object value)
    {
        value = GetStatValue();
        return value != null;
    }

    public void Write(FormatArgs args, System.Text.StringBuilder result)
    {
        if (Property != null)
            Property.FormatValue(Value, result);
    }

    public override string ToString()
    {
        object value = GetStatValue();
        return value != null ? $"{Property.name}: {value.ToString()}" : Property != null ? Property.name : "null";
    }

    public static bool operator ==(PropertyItem a, PropertyItem b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(PropertyItem a, PropertyItem b)
    {
        return !(a == b);
    }
}
