/*
 * Serializes a property set as nested [property, value] arrays and rebuilds the set on read. Each
 * value's JSON type comes from the property's handler through GetValueType, so writing and reading
 * agree.
 */
using System;
using Newtonsoft.Json;
using Rock.Unity;

/// <summary>
/// Writes a PropertySet as an array of [property, value] pairs: the property as its definition text, the value in
/// the property type's own form (a resource as its definition text); reads them back into the set.
/// </summary>
public class PropertySetConverter : JsonConverter
{
    public override bool CanConvert(Type objectType) => objectType == typeof(PropertySet);

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
            return null;

        // Reads into the set the serializer already holds when there is one, and otherwise into a
        // new set.
        var set = existingValue as PropertySet ?? new PropertySet();
        reader.Check(JsonToken.StartArray);
        while (reader.ReadWithoutComments() && reader.TokenType != JsonToken.EndArray)
        {
            reader.CheckAndMove(JsonToken.StartArray);
            // The first element is read as any Definition; one that is not a Property gives null
            // here.
            var property = serializer.Deserialize<Definition>(reader) as Property;
            reader.ReadWithoutComments();
            if (property != null)
            {
                // The handler turns the deserialized object into storage, and the set keeps that
                // storage paired with the property's type.
                object value = serializer.Deserialize(reader, GetValueType(property.Type.Handler));
                property.Type.Handler.SetObject(value, out var storage);
                set.Set(property, new PropertyValue(storage, property.Type));
            }
            else
            {
                // The value of an entry without a usable property is skipped whole, so the reader
                // still lands on the entry's closing bracket.
                reader.Skip();
            }

            reader.ReadWithoutComments();
            reader.Check(JsonToken.EndArray);
        }

        return set;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        writer.WriteStartArray();
        foreach (PropertyItem item in ((PropertySet)value).Items)
        {
            var handler = item.Property.Type.Handler;
            writer.WriteStartArray();
            serializer.Serialize(writer, item.Property, typeof(Definition));
            serializer.Serialize(writer, handler.GetObject(item.Value), GetValueType(handler));
            writer.WriteEndArray();
        }
        writer.WriteEndArray();
    }

    private static Type GetValueType(PropertyHandler handler)
    {
        // Values whose handler reports UnityEngine.Object are written and read as a Definition,
        // not as the Unity object itself.
        return handler.RuntimeType == typeof(UnityEngine.Object) ? typeof(Definition) : handler.RuntimeType;
    }
}
