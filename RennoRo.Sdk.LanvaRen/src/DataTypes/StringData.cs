/*
 * Packet data for a string, encoded with its Encoding. StringProperties chooses whether a length
 * byte and a trailing zero byte frame it, and Serialize builds that frame.
 */
using System.Text;

namespace RennoRo.Sdk.LanvaRen.DataTypes
{
    public class StringData : PacketData
    {
        private static readonly byte[] NullByte = new byte[1];
        private readonly StringProperties properties;

        public StringData(string value, Encoding encoding, StringProperties properties)
        {
            Value = value;
            Encoding = encoding;
            this.properties = properties;
        }

        public string Value { get; }

        public bool IncludeLength => properties.HasFlag(StringProperties.IncludeLength);

        public bool ZeroTerminated => properties.HasFlag(StringProperties.ZeroTerminated);

        public Encoding Encoding { get; }

        /// <summary>
        /// The length byte counts the encoded bytes plus the terminator when there is one, so "hi"
        /// with both flags records 3.
        /// </summary>
        protected override byte[] Serialize()
        {
            var bytes = Encoding.GetBytes(Value);
            var length = bytes.Length;

            if (ZeroTerminated)
            {
                length += 1;
            }

            if (IncludeLength)
            {
                bytes = Bytes.Concat((byte)length, bytes);
            }

            if (ZeroTerminated)
            {
                bytes = Bytes.Concat(bytes, NullByte);
            }

            return bytes;
        }

        public override string ToString() => Value;
    }
}
