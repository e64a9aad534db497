/*
 * Represents the absence of a value. Every operation yields or accepts an empty PropertyStorage,
 * nothing goes over the network, and all null values compare equal. As the source, its conversions
 * always succeed by clearing storage. As the target, TryConvert clears storage unless the source
 * handler has already converted.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using Unity.Collections.LowLevel.Unsafe;

/// <summary>Property handler for null values.</summary>
public class PropertyHandlerNull : PropertyHandler
{
    public override System.Type RuntimeType => null;

    public override PropertyStorageType StorageType => PropertyStorageType.Null;

    /// <summary>
    /// Writes no bytes, and Deserialize reads none, so the two stay in step on the stream.
    /// </summary>
    public override void Serialize(NetworkWriter writer, in PropertyStorage storage)
    {
    }

    public override void Deserialize(NetworkReader reader, out PropertyStorage storage)
    {
        storage = new PropertyStorage();
    }

    public override void Format(in PropertyStorage storage, string formatString, StringBuilder output)
    {
        output.ConcatFormat(formatString, "null");
    }

    public override object GetObject(in PropertyStorage storage)
    {
        return null;
    }

    public override bool Equals(in PropertyStorage a, in PropertyStorage b)
    {
        // Ignores both storages, so any two null values are equal.
        return true;
    }

    public override void SetObject(object value, out PropertyStorage storage)
    {
        storage = new PropertyStorage();
    }

    protected override bool TryConvertTo(ref PropertyStorage storage, PropertyHandler targetType)
    {
        storage = new PropertyStorage();
        return true;
    }
    protected override bool TryConvertFrom(ref PropertyStorage storage, PropertyHandler sourceType)
    {
        storage = new PropertyStorage();
        return true;
    }
}
