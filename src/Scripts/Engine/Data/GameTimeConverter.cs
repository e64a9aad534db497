using System;
using Newtonsoft.Json;

/// <summary>
/// Writes a GameTime as the number of its Value and reads it back.
/// </summary>
public class GameTimeConverter : JsonConverter
{
    public override bool CanConvert(Type objectType) => objectType == typeof(GameTime);

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        return reader.TokenType == JsonToken.Null ? default(GameTime) : new GameTime { Value = reader.ValueAsFloat() };
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        writer.WriteValue(((GameTime)value).Value);
    }
}
