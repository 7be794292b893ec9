/*
 * Raised by ProtocolSerializer.Deserialize when System.Text.Json rejects an incoming string. It
 * keeps the raw input and the JsonException, and carries both through serialization under the keys
 * "JsonException" and "ProtocolMessage".
 */
using System;
using System.Runtime.Serialization;
using System.Text.Json;

namespace RennoRo.Sdk.DeviceConnector.Protocol
{
    [Serializable]
    public class InvalidMessageException : DeviceConnectorProtocolException
    {
        public string ProtocolMessage { get; }
        public JsonException JsonException { get; }

        /// <summary>
        /// The entire raw input is placed inside Message, so a long protocol message gives an
        /// equally long exception text.
        /// </summary>
        public InvalidMessageException(string protocolMessage, JsonException jsonException) :
            base($"The input is not a valid Device Connector Protocol message: '{protocolMessage}'")
        {
            this.ProtocolMessage = protocolMessage;
            this.JsonException = jsonException;
        }

        /// <summary>
        /// Reads back the two values that GetObjectData stores, so the key strings must stay
        /// identical in both methods.
        /// </summary>
        protected InvalidMessageException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
            JsonException = (JsonException)info.GetValue("JsonException", typeof(JsonException));
            ProtocolMessage = (string)info.GetValue("ProtocolMessage", typeof(string));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            base.GetObjectData(info, ctx);
            info.AddValue("JsonException", JsonException);
            info.AddValue("ProtocolMessage", ProtocolMessage);
        }
    }

}
