/*
 * Deserializes a polymorphic message by reading a discriminator key from the JSON object and
 * picking the concrete type from a name-to-factory table supplied by a subclass. Read parses the
 * object, takes the key's value as a string and deserializes the same node as the factory
 * product's runtime type with the caller's options. Unknown names go to MakeDefault, and writing
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Serializer
{
    internal abstract class SwitchConverter<T> : JsonConverter<T>
    {
        private static readonly JsonSerializerOptions JsonSerializerOptions = new()
        {
            WriteIndented = false
        };
        protected string SwitchKey { get; }
        protected IDictionary<string, Func<T>> Makers { get; }

        protected SwitchConverter(string switchKey, IDictionary<string, Func<T>> makers)
        {
            this.SwitchKey = switchKey;
            this.Makers = makers;
        }

        public override T Read(ref Utf8JsonReader reader, Type objectType, JsonSerializerOptions options)
        {
            // AsObject throws InvalidOperationException when the JSON is not an object, and
            // ProtocolSerializer does not wrap that exception.
            var obj = JsonNode.Parse(ref reader).AsObject();
            if (!obj.TryGetValue(SwitchKey, out var keyNode))
                throw new MissingMessageTagException($"Can't deserialize {SwitchKey}: no '{SwitchKey}' key found. Check letter casing.", SwitchKey, obj.ToJsonString(JsonSerializerOptions));

            // For a string node this gives the unquoted text, so {"action":"mute"} yields mute.
            var key = keyNode.ToString();

            if (!Makers.TryGetValue(key, out var maker))
                return MakeDefault(key, JsonSerializer.Serialize(obj));

            return (T)JsonSerializer.Deserialize(obj, maker().GetType(), options);
        }

        protected abstract T MakeDefault(string key, string jsonString);

        public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
        {
            throw new NotImplementedException($"{typeof(T).Name} classes should not be serialized.");
        }
    }
}
