using System;
using Newtonsoft.Json;

/// <summary>
/// Writes an ObjectReference as its id text (null when it is null) and parses it back.
/// </summary>
public class ObjectReferenceJsonConverter : JsonConverter
{
    public override bool CanConvert(Type objectType) => objectType == typeof(ObjectReference);

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        return ObjectReference.Parse(reader.TokenType == JsonToken.Null ? null : (string)reader.Value);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        var reference = (ObjectReference)value;
        if (reference.IsNull)
            writer.WriteNull();
        else
            writer.WriteValue(reference.IdString);
    }
}
