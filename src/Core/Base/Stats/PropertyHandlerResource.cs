/*
 * Holds a UnityEngine.Object reference in the object slot of PropertyStorage and sends it over the
 * network as a Definition. Formatting shows a localized string's text first, then the object's
 * name.
 */
using Rock.Unity;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>Property handler for definition asset values.</summary>
public class PropertyHandlerResource : PropertyHandler<Object>
{
    public override PropertyStorageType StorageType => PropertyStorageType.Object;

    public override void Serialize(NetworkWriter writer, in PropertyStorage storage)
    {
        Definition definition = null;
        // A null object is sent as a null definition. A non-null object that is not a Definition
        // is logged and is also sent as null, so the receiver gets null.
        if (storage.ObjectValue != null && !storage.ObjectValue.TryCast<Object, Definition>(out definition))
        {
            Debug.LogErrorFormat("Cannot serialize object '{0}' through network, it's not definition", storage.ObjectValue);
        }
        writer.SerializeDefinition(definition);
    }

    public override void Deserialize(NetworkReader reader, out PropertyStorage storage)
    {
        storage = new PropertyStorage(reader.DeserializeDefinition());
    }

    public override Object GetValue(in PropertyStorage storage)
    {
        return storage.ObjectValue; // used for both definitions and objects
    }

    public override void SetValue(Object value, out PropertyStorage storage)
    {
        storage = new PropertyStorage(value);
    }

    public override bool Equals(in PropertyStorage a, in PropertyStorage b)
    {
        // Uses UnityEngine.Object equality, under which a destroyed object equals null.
        return this.GetValue(a) == this.GetValue(b);
    }

    public override void Format(in PropertyStorage storage, string formatString, StringBuilder output)
    {
        var obj = GetValue(storage);
        // A LocalizedStringAsset is shown by its Value, any other object by its name, and a null
        // reference as the text null.
        output.ConcatFormat(formatString, obj.TryCast<Object, LocalizedStringAsset>(out var locString) ? locString.Value : obj != null ? obj.name : "null");
    }
}
