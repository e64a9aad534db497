/*
 * Defines the contract each value type implements over a shared PropertyStorage: boxing to and
 * from object, text formatting, equality, network serialization, and conversion between handlers.
 * TryConvert is the entry point for turning a stored value of one handler's type into another's.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

using Object = UnityEngine.Object;

/// <summary>Base class for property type handlers.</summary>
/// <remarks>Derived class can provide specific handling for supported types.</remarks>
public abstract class PropertyHandler
{
    public abstract Type RuntimeType { get; }

    public abstract PropertyStorageType StorageType { get; }

    public abstract object GetObject(in PropertyStorage storage);
    public abstract void SetObject(object value, out PropertyStorage storage);

    public abstract void Format(in PropertyStorage storage, string formatString, StringBuilder output);

    public abstract bool Equals(in PropertyStorage a, in PropertyStorage b);

    protected abstract bool TryConvertTo(ref PropertyStorage storage, PropertyHandler targetType);
    protected abstract bool TryConvertFrom(ref PropertyStorage storage, PropertyHandler sourceType);

    /// <summary>Serializes property value into network.</summary>
    public abstract void Serialize(NetworkWriter writer, in PropertyStorage storage);

    /// <summary>Deserializes property value from network.</summary>
    public abstract void Deserialize(NetworkReader reader, out PropertyStorage storage);

    /// <summary>
    /// Asks the source handler first and then the target, so either side can supply the conversion,
    /// and whichever succeeds rewrites storage in place. Identical handlers return true without
    /// touching storage. False means neither side converted.
    /// </summary>
    public static bool TryConvert(ref PropertyStorage storage, PropertyHandler sourceType, PropertyHandler targetType)
    {
        if (sourceType == targetType)
        {
            return true;
        }
        
        if (sourceType.TryConvertTo(ref storage, targetType))
        {
            return true;
        }
        if (targetType.TryConvertFrom(ref storage, sourceType))
        {
            return true;
        }
        return false;
    }
}
