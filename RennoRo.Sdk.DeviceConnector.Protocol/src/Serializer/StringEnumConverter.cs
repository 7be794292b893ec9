/*
 * Wraps JsonStringEnumConverter so enum values read from JSON never fail deserialization: input
 * the inner converter rejects becomes the enum value -1 instead of a JsonException. Writing is
 * delegated unchanged, so enums are written as strings under the given naming policy.
 * CreateConverter builds the inner converter for the concrete enum and wraps it in
 * ForgivingStringEnumConverter<T> through reflection.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Serializer
{
    /// <summary>
    /// Enum serialization so they return -1 if string<->enum conversion doesn't work, and handle comparable by string and int.
    /// </summary>
    internal class StringEnumConverter : JsonConverterFactory
    {
        private readonly JsonStringEnumConverter innerConverter;

        public StringEnumConverter(JsonNamingPolicy namingPolicy)
        {
            // allowIntegerValues lets a JSON number such as 2 map to the member with that value;
            // with the KebabCaseLower policy passed by ProtocolSerializer, a member named
            // PowerSaving is written as "power-saving".
            this.innerConverter = new JsonStringEnumConverter(namingPolicy, allowIntegerValues: true);
        }

        public override bool CanConvert(Type typeToConvert)
        {
            return innerConverter.CanConvert(typeToConvert);
        }

        public override JsonConverter? CreateConverter(Type typeToConvert, JsonSerializerOptions options)
        {
            var converter = innerConverter.CreateConverter(typeToConvert, options);
            var converterType = typeof(ForgivingStringEnumConverter<>).MakeGenericType(typeToConvert);
            return (JsonConverter)Activator.CreateInstance(
                converterType,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public,
                binder: null,
                args: new[] { converter },
                culture: null)!;
        }

        private sealed class ForgivingStringEnumConverter<T> : JsonConverter<T> where T : struct, Enum
        {
            private readonly JsonConverter<T> innerConverter;

            public ForgivingStringEnumConverter(JsonConverter<T> innerConverter)
            {
                this.innerConverter = innerConverter;
            }

            public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // Enum.ToObject produces -1 even when no member has that value, so callers can
                // receive an undeclared value such as (SomeEnum)(-1) and must handle it.
                return TryRead(ref reader, typeToConvert, options) switch
                {
                    T value => value,
                    null => (T)Enum.ToObject(typeof(T), -1)
                };
            }

            private T? TryRead(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                try
                {
                    return innerConverter.Read(ref reader, typeToConvert, options);
                }
                catch (JsonException)
                {
                    return null;
                }
            }

            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
            {
                innerConverter.Write(writer, value, options);
            }
        }
    }
}
