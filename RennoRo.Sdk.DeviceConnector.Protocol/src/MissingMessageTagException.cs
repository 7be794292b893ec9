/*
 * Raised by SwitchConverter.Read when a JSON object has no usable discriminator key ("action" or
 * "event"). It holds the expected key and the object's compact JSON text.
 */
using System;
using System.Runtime.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol
{
    [Serializable]
    public class MissingMessageTagException : DeviceConnectorProtocolException
    {
        public string ExpectedMessageTag { get; }
        public string JsonString { get; }

        public MissingMessageTagException(string message, string tag, string jsonString) : base(message)
        {
            ExpectedMessageTag = tag;
            JsonString = jsonString;
        }

        public MissingMessageTagException(string message, string tag, string jsonString, Exception innerException) : base(message, innerException)
        {
            ExpectedMessageTag = tag;
            JsonString = jsonString;
        }

        /// <summary>
        /// Restores both properties from the short keys "tag" and "json" written by GetObjectData;
        /// renaming a key in only one of the two methods loses that value.
        /// </summary>
        protected MissingMessageTagException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
            ExpectedMessageTag = info.GetString("tag");
            JsonString = info.GetString("json");
        }
        /// <summary>
        /// Leaves ExpectedMessageTag and JsonString null.
        /// </summary>
        public MissingMessageTagException() { }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            base.GetObjectData(info, ctx);
            info.AddValue("tag", ExpectedMessageTag);
            info.AddValue("json", JsonString);
        }
    }

}
