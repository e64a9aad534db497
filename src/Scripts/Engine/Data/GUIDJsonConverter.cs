using System;
using Newtonsoft.Json;
using Rock;

/// <summary>
/// Writes a GUID as its 32 hex digits text and reads it back.
/// </summary>
public class GUIDJsonConverter : JsonConverter
{
    public override bool CanConvert(Type objectType) => objectType == typeof(GUID);

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        return reader.TokenType == JsonToken.Null ? default(GUID) : GUID.Parse((string)reader.Value);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        writer.WriteValue(value.ToString());
    }
}
