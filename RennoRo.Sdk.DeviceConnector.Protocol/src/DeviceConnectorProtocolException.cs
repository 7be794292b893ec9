/*
 * Base type for every protocol error in this code; the message-format, missing-tag and
 * closed-stream exceptions derive from it, and the port throws it directly.
 */
using System;
using System.Runtime.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol
{
    [Serializable]
    public class DeviceConnectorProtocolException : Exception
    {
        public DeviceConnectorProtocolException(string message) : base(message) { }
        public DeviceConnectorProtocolException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Deserialization constructor that rebuilds the exception from serialized data.
        /// </summary>
        protected DeviceConnectorProtocolException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) { }
        public DeviceConnectorProtocolException() { }
    }

}
