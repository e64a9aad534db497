/*
 * Converts a Quaternion to a four-number JSON array and back, using x, y, z, w order on both
 * sides.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Writes a Quaternion as an array [x, y, z, w] and reads it back.
/// </summary>
public class QuaternionJsonConverter : JsonConverter
{
    public override bool CanConvert(Type objectType) => objectType == typeof(Quaternion);

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
            return default(Quaternion);

        // Each component is read where the reader stands, and then the reader advances. After w,
        // the reader is expected on the closing bracket, which Check tests.
        reader.CheckAndMove(JsonToken.StartArray);
        float x = reader.ValueAsFloat();
        reader.ReadWithoutComments();
        float y = reader.ValueAsFloat();
        reader.ReadWithoutComments();
        float z = reader.ValueAsFloat();
        reader.ReadWithoutComments();
        float w = reader.ValueAsFloat();
        reader.ReadWithoutComments();
        reader.Check(JsonToken.EndArray);
        return new Quaternion(x, y, z, w);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        var q = (Quaternion)value;
        writer.WriteStartArray();
        writer.WriteValue(q.x);
        writer.WriteValue(q.y);
        writer.WriteValue(q.z);
        writer.WriteValue(q.w);
        writer.WriteEndArray();
    }
}
