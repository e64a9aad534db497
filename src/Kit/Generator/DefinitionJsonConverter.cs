/*
 * Json.NET converters that store Definition references as single strings. DefinitionJsonConverter
 * round-trips through Definition.Serialize and Definition.Deserialize.
 * DynamicDefinitionJsonConverter also recognizes dynamic asset ids by their prefix and loads those
 * through DynamicAssetDatabase. Both write JSON null for a null value and, on reading, return null
 * for a null token and log a warning and return null for any token other than a string.
 */
using Newtonsoft.Json;
using Rock;
using Rock.Unity;

using System;

using UnityEngine;

namespace Unity.Kit.DesignerDataModule
{
    public class DefinitionJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType.Is<Definition>();

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            switch (reader.TokenType) {
                case JsonToken.Null:
                    return null;
                case JsonToken.String:
                    return Definition.Deserialize((string)reader.Value);
                default:
                    Debug.LogWarningFormat("Error reading definition GUID from JSON, using null instead, unexpected token: {0}", reader.TokenType);
                    return null;
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            var def = value as Definition;
            if (def != null) {
                writer.WriteValue(Definition.Serialize(def));
            }
            else {
                writer.WriteNull();
            }
        }
    }
    
    public class DynamicDefinitionJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType.Is<Definition>();

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            switch (reader.TokenType) {
                case JsonToken.Null:
                    return null;
                case JsonToken.String:
                {
                    var v = (string)reader.Value;
                    // The prefix comparison ignores case; any other string goes through the
                    // regular Definition deserializer.
                    return v != null && v.StartsWith(DynamicAssetDatabase.GuidPrefixString, StringComparison.OrdinalIgnoreCase)
                        ? DynamicAssetDatabase.LoadDynamicDefinition(GUID.Parse(v))
                        : Definition.Deserialize(v);
                } default:
                    Debug.LogWarningFormat("Error reading definition GUID from JSON, using null instead, unexpected token: {0}", reader.TokenType);
                    return null;
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            var def = value as Definition;
            if (def != null) {
                // A first GUID component equal to DynamicAssetDatabase.GuidPrefix marks a dynamic
                // definition, which is written as its asset id followed by a comma and its name
                // instead of the regular serialized form.
                if (def.AssetId.Value0 == DynamicAssetDatabase.GuidPrefix) {
                    writer.WriteValue(def.AssetId + ", " + def.name);
                }
                else {
                    writer.WriteValue(Definition.Serialize(def));
                }
            }
            else {
                writer.WriteNull();
            }
        }
    }
}
