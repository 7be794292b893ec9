/*
 * Converts between JSON strings and protocol messages, reading TRead through the supplied switch
 * converter and writing TWrite with camelCase property names and kebab-case enum strings.
 * JsonException failures on read are wrapped in InvalidMessageException together with the raw
 * input.
 */
using RennoRo.Sdk.DeviceConnector.Protocol.Serializer;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Serializer
{
    internal class ProtocolSerializer<TRead, TWrite> : IProtocolSerializer<TRead, TWrite>
    {
        private readonly JsonSerializerOptions serializerOptions;

        public ProtocolSerializer(JsonConverter<TRead> messageConverter)
        {
            serializerOptions = new JsonSerializerOptions
            {
                Converters =
                {
                    messageConverter,
                    new StringEnumConverter(JsonNamingPolicy.KebabCaseLower)
                },
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase
            };
        }

        public TRead Deserialize(string input)
        {
            try
            {
                return JsonSerializer.Deserialize<TRead>(input, this.serializerOptions);
            }
            catch (JsonException je)
            {
                throw new InvalidMessageException(input, je);
            }
        }

        /// <summary>
        /// Uses the runtime type rather than TWrite, so subclass properties are written; a null
        /// input throws NullReferenceException at GetType.
        /// </summary>
        public string Serialize(TWrite input) => JsonSerializer.Serialize(input, input.GetType(), this.serializerOptions);
    }
}
