/*
 * Lets a byte or byte[] property accept either a bare number or an array of numbers, and writes a
 * one-element array back as a bare number.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Serializer
{
    /// <summary>
    /// Reads a byte field written as either a single number or an array, producing byte[], or a
    /// byte for a byte field.
    /// </summary>
    public class SingleOrArrayConverter : JsonConverter<Object>
    {
        public override bool CanConvert(Type typeToConvert)
        {
            return typeToConvert == typeof(byte) || typeToConvert == typeof(byte[]);
        }

        public override object? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {

            // Parsing the whole token advances the reader past it, as JsonConverter.Read requires.
            var token = JsonNode.Parse(ref reader);

            // Example: [1, 2] gives { 1, 2 }; a bare 7 gives 7 for a byte property and { 7 } for a
            // byte[] property.
            if (token is JsonArray jArray)
                return jArray.Select(i=>(byte) i!.AsValue()).ToArray();
            if (typeToConvert == typeof(byte))
                return (byte)token.AsValue()!;
            return new byte[] { (byte)token.AsValue()! };
        }

        public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
        {
            byte[] data = value as byte[] ?? new[] { (byte)value };
            // { 7 } and the byte 7 are both written as 7, and an empty array falls through to the
            // else branch and is written as [].
            if (data.Length == 1)
            {
                writer.WriteNumberValue(data[0]);
            }
            else
            {
                writer.WriteStartArray();
                for (int i = 0; i < data.Length; i++)
                {
                    writer.WriteNumberValue(data[i]);
                }
                writer.WriteEndArray();
            }
        }
    }
}
