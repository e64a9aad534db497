/*
 * Stores a bool as an int in PropertyStorage, 1 for true and 0 for false, and reads any nonzero
 * int back as true. Explicit IPropertyConverter<string> members convert to and from text, using a
 * lenient parser for incoming strings.
 */
using System.Text;
using Unity.Mathematics;
using UnityEngine;

/// <summary>Property handler for bool values.</summary>
public class PropertyHandlerBool : PropertyHandler<bool>, IPropertyConverter<string>
{
    public override PropertyStorageType StorageType => PropertyStorageType.Bool;
    public override void Serialize(UnityEngine.Networking.NetworkWriter writer, in PropertyStorage storage)
    {
        // Any nonzero IntValue is sent as true, so a stored 5 arrives as 1.
        writer.WriteBool(storage.IntValue != 0);
    }

    public override void Deserialize(UnityEngine.Networking.NetworkReader reader, out PropertyStorage storage)
    {
        storage = new PropertyStorage(reader.ReadBool() ? 1 : 0);
    }

    public override bool GetValue(in PropertyStorage storage)
    {
        return storage.IntValue != 0;
    }

    public override void SetValue(bool value, out PropertyStorage storage)
    {
        storage = new PropertyStorage(value ? 1 : 0);
    }

    public override bool Equals(in PropertyStorage a, in PropertyStorage b)
    {
        // Compares the decoded bools rather than the raw ints, so storages holding 1 and 2 are
        // equal.
        return this.GetValue(a) == this.GetValue(b);
    }

    public override void Format(in PropertyStorage storage, string formatString, StringBuilder output)
    {
        // Formatting writes lowercase true or false, while the string converter below gives
        // bool.ToString's True or False.
        output.ConcatFormat(formatString, GetValue(storage) ? "true" : "false");
    }

    string IPropertyConverter<string>.GetValue(in PropertyStorage storage)
    {
        return this.GetValue(storage).ToString();
    }
    void IPropertyConverter<string>.SetValue(string value, out PropertyStorage storage)
    {
        this.SetValue(StringToBool(value), out storage);
    }

    /// <summary>
    /// Tries bool.TryParse, then int, then float, in that order. "True" gives true, "0" gives false
    /// and "2.5" gives true. Null, blank or unparsable text such as "yes" gives false.
    /// </summary>
    private static bool StringToBool(string text)
    {
        if (text.IsNullOrWhiteSpace())
        {
            return false;
        }
        if (bool.TryParse(text, out var result))
        {
            return result;
        }
        
        if (int.TryParse(text, out var iResult))
        {
            return iResult != 0;
        }
        if (float.TryParse(text, out var fResult))
        {
            return fResult != 0;
        }
        
        return false;
    }
}
