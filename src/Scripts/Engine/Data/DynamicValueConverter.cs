using System;
using Newtonsoft.Json;

/// <summary>
/// Converter for dynamic values; no value type of that kind is in this library, so it claims no type.
/// </summary>
public class DynamicValueConverter : JsonConverter
{
    public override bool CanConvert(Type objectType) => false;

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        throw new NotSupportedException("No dynamic value type to read: " + objectType);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        throw new NotSupportedException("No dynamic value type to write: " + value?.GetType());
    }
}
