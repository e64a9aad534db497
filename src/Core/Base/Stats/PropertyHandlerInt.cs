/*
 * Stores an int directly in the int slot of PropertyStorage and sends it as an Int32. Explicit
 * converter members map it to bool, where nonzero reads as true and true stores 1, and to and from
 * decimal strings.
 */
using System.Text;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>Property handler for int values.</summary>
public class PropertyHandlerInt : PropertyHandler<int>, IPropertyConverter<bool>, IPropertyConverter<string>
{
    public override PropertyStorageType StorageType => PropertyStorageType.Int;

    public override void Serialize(NetworkWriter writer, in PropertyStorage storage)
    {
        writer.WriteInt32(storage.IntValue);
    }

    public override void Deserialize(NetworkReader reader, out PropertyStorage storage)
    {
        storage = new PropertyStorage(reader.ReadInt32());
    }

    public override int GetValue(in PropertyStorage storage)
    {
        return storage.IntValue;
    }

    public override void SetValue(int value, out PropertyStorage storage)
    {
        storage = new PropertyStorage(value);
    }

    public override bool Equals(in PropertyStorage a, in PropertyStorage b)
    {
        return this.GetValue(a) == this.GetValue(b);
    }

    public override void Format(in PropertyStorage storage, string formatString, StringBuilder output)
    {
        // Uses the same NumericValue path as the float handler, so both numeric types share their
        // format-string handling.
        output.ConcatFormat(formatString, (NumericValue)GetValue(storage));
    }

    bool IPropertyConverter<bool>.GetValue(in PropertyStorage storage)
    {
        // Any nonzero value, negatives included, reads as true.
        return GetValue(storage) != 0;
    }
    void IPropertyConverter<bool>.SetValue(bool value, out PropertyStorage storage)
    {
        this.SetValue(value ? 1 : 0, out storage);
    }
    string IPropertyConverter<string>.GetValue(in PropertyStorage storage)
    {
        return this.GetValue(storage).ToString();
    }
    void IPropertyConverter<string>.SetValue(string value, out PropertyStorage storage)
    {
        // Null text, fractional text such as "2.5", and out-of-range numbers all fail TryParse and
        // store 0.
        this.SetValue(int.TryParse(value, out var result) ? result : 0, out storage);
    }
}
