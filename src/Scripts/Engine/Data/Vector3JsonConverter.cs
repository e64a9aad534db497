/*
 * Converts a Vector3 to a three-number JSON array [x, y, z] and back, using the same reading steps
 * as the quaternion converter without w.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Writes a Vector3 as an array [x, y, z] and reads it back.
/// </summary>
public class Vector3JsonConverter : JsonConverter
{
    public override bool CanConvert(Type objectType) => objectType == typeof(Vector3);

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
            return default(Vector3);

        reader.CheckAndMove(JsonToken.StartArray);
        float x = reader.ValueAsFloat();
        reader.ReadWithoutComments();
        float y = reader.ValueAsFloat();
        reader.ReadWithoutComments();
        float z = reader.ValueAsFloat();
        reader.ReadWithoutComments();
        // The reader ends on the array's closing token, which is where the calling serializer
        // continues from.
        reader.Check(JsonToken.EndArray);
        return new Vector3(x, y, z);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        var v = (Vector3)value;
        writer.WriteStartArray();
        writer.WriteValue(v.x);
        writer.WriteValue(v.y);
        writer.WriteValue(v.z);
        writer.WriteEndArray();
    }
}
