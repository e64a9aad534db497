/*
 * Keeps a string in the string slot of PropertyStorage and passes it unchanged to the network
 * writer and reader. Formatting inserts the text as it is.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>Property handler for string values.</summary>
public class PropertyHandlerString : PropertyHandler<string>
{
    public override PropertyStorageType StorageType => PropertyStorageType.String;

    public override void Serialize(NetworkWriter writer, in PropertyStorage storage)
    {
        writer.WriteString(storage.StringValue);
    }

    public override void Deserialize(NetworkReader reader, out PropertyStorage storage)
    {
        storage = new PropertyStorage(reader.ReadString());
    }

    public override string GetValue(in PropertyStorage storage)
    {
        return storage.StringValue;
    }

    public override void SetValue(string value, out PropertyStorage storage)
    {
        storage = new PropertyStorage(value);
    }

    public override bool Equals(in PropertyStorage a, in PropertyStorage b)
    {
        // The string == operator compares by value, so two null strings are equal but null and
        // empty are not.
        return this.GetValue(a) == this.GetValue(b);
    }

    public override void Format(in PropertyStorage storage, string formatString, StringBuilder output)
    {
        output.ConcatFormat(formatString, GetValue(storage));
    }
}
