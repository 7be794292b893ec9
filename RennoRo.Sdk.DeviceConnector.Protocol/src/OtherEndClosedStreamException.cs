/*
 * Protocol exception signalling that the peer closed its stream; it adds no fields and has the
 * four usual constructors of DeviceConnectorProtocolException.
 */
using System;
using System.Runtime.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol
{
    [Serializable]
    public class OtherEndClosedStreamException : DeviceConnectorProtocolException
    {
        public OtherEndClosedStreamException(string message) : base(message) { }
        public OtherEndClosedStreamException(string message, Exception innerException) : base(message, innerException) { }

        protected OtherEndClosedStreamException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) { }
        public OtherEndClosedStreamException() { }
    }

}
