/*
 * Pairs raw PropertyStorage with the PropertyType that describes it and routes every read through
 * the type handlers. A typed read first converts the value to the requested type with
 * PropertyHandler.TryConvert, then lets that type's handler decode the storage. Conversion comes
 * in three forms: throwing (Convert, GetValue), defaulting (GetValueOrDefault and the typed
 * accessors) and try. Equals requires the same handler, while EqualsConverted converts the other
 * value first.
 */
using System;
using UnityEngine;
using System.Linq;

public struct PropertyValue : IEquatable<PropertyValue>
{
    public readonly PropertyStorage Storage;
    public readonly PropertyType Type;

    public PropertyValue(PropertyStorage value, PropertyType type)
    {
        this.Storage = value;
        this.Type = type;
    }

    /// <summary>
    /// True only when the type is Null, not for values whose stored object is null.
    /// </summary>
    public bool IsNull => Type == PropertyType.Null;

    /// <summary>
    /// Each of these accessors returns the given default when no conversion to its type succeeds.
    /// </summary>
    public bool Bool => GetValueOrDefault(PropertyType.Bool, false);
    public float Float => GetValueOrDefault(PropertyType.Float, 0f);
    public int Int => GetValueOrDefault(PropertyType.Int, 0);
    public string String => GetValueOrDefault(PropertyType.String, default(string));
    public Color Color => GetValueOrDefault(PropertyType.Color, default(Color));
    public UnityEngine.Object Object => GetValueOrDefault(PropertyType.Resource, default(UnityEngine.Object));

    public static readonly PropertyValue Null = new PropertyValue(new PropertyStorage(), PropertyType.Null);

    //================================================================================================================
    public static PropertyValue Create<T>(T value, PropertyType<T> strongType)
    {
        // The strong type's handler encodes the value into storage, and the result keeps
        // strongType as its type.
        strongType.Handler.SetValue(value, out var storage);
        return new PropertyValue(storage, strongType);
    }

    /// <summary>
    /// Throws InvalidOperationException through Convert when no converter exists.
    /// </summary>
    public T GetValue<T>(PropertyType<T> strongType)
    {
        return strongType.Handler.GetValue(Convert(strongType).Storage);
    }
    public T GetValueOrDefault<T>(PropertyType<T> strongType, T defaultValue = default)
    {
        if (TryConvert(strongType, out var v))
            return strongType.Handler.GetValue(v.Storage);
        return defaultValue;
    }
    public bool TryGetValue<T>(PropertyType<T> strongType, out T value)
    {
        if (TryConvert(strongType, out var v))
        {
            value = strongType.Handler.GetValue(v.Storage);
            return true;
        }
        else
        {
            value = default(T);
            return false;
        }
    }

    public PropertyValue Convert(PropertyType targetType)
    {
        if (!TryConvert(targetType, out var result))
            throw new InvalidOperationException($"Cannot convert property from '{Type.Name}' to '{targetType.Name}', no converter defined");
        return result;
    }
    public PropertyValue TryConvert(PropertyType targetType)
    {
        TryConvert(targetType, out var result);
        return result;
    }
    /// <summary>
    /// A local copy of Storage is converted by ref, so this value's readonly field is left
    /// untouched. On failure the result still carries targetType, but with empty storage; that is
    /// what the single-argument TryConvert returns.
    /// </summary>
    public bool TryConvert(PropertyType targetType, out PropertyValue value)
    {
        var storage = Storage;
        if (PropertyHandler.TryConvert(ref storage, Type.Handler, targetType.Handler))
        {
            value = new PropertyValue(storage, targetType);
            return true;
        }
        value = new PropertyValue(new PropertyStorage(), targetType);
        return false;
    }

    /// <summary>
    /// Converts other into this value's type, not the reverse, so a.EqualsConverted(b) and
    /// b.EqualsConverted(a) can differ.
    /// </summary>
    public bool EqualsConverted(PropertyValue other)
    {
        if (other.TryConvert(Type, out var otherConverted) && Equals(otherConverted))
            return true;
        return false;
    }

    /// <summary>
    /// No conversion happens here, so values with different handlers are never equal.
    /// </summary>
    public bool Equals(PropertyValue other)
    {
        return other.Type.Handler == Type.Handler && Type.Handler.Equals(Storage, other.Storage);
    }
    public override bool Equals(object obj)
    {
        return obj is PropertyValue && Equals((PropertyValue)obj);
    }
    /// <summary>
    /// Hashes only the decoded object and ignores the type, so equal values hash equally; a null
    /// object hashes to 0.
    /// </summary>
    public override int GetHashCode()
    {
        return Type.Handler.GetObject(Storage)?.GetHashCode() ?? 0;
    }

    /// <summary>
    /// object.Equals boxes both values and reaches the Equals(object) override.
    /// </summary>
    public static bool operator ==(PropertyValue a, PropertyValue b)
    {
        return object.Equals(a, b);
    }
    public static bool operator !=(PropertyValue a, PropertyValue b)
    {
        return !(a == b);
    }

    public static implicit operator PropertyValue(float value)
    {
        return Create(value, PropertyType.Float);
    }
    public static implicit operator PropertyValue(int value)
    {
        return Create(value, PropertyType.Int);
    }
    public static implicit operator PropertyValue(bool value)
    {
        return Create(value, PropertyType.Bool);
    }
    public static implicit operator PropertyValue(string value)
    {
        return Create(value, PropertyType.String);
    }
    /// <summary>
    /// For expressions typed as ScriptableObject this overload wins over the UnityEngine.Object
    /// one, so they are always stored as Resource with no scene check.
    /// </summary>
    public static implicit operator PropertyValue(ScriptableObject value)
    {
        return Create(value, PropertyType.Resource);
    }
    public static implicit operator PropertyValue(UnityEngine.Object value)
    {
        // IsInScene selects between the SceneObject and Resource types.
        return Create(value, value.IsInScene() ? PropertyType.SceneObject : PropertyType.Resource);
    }
}
