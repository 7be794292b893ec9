/*
 * UTF-8 string packet data, serialized through StringData. The From overloads decode bytes or
 * PacketData, either inferring the framing flags or using the ones given.
 */
using System.Text;

namespace RennoRo.Sdk.LanvaRen.DataTypes
{
    public class Utf8String : StringData
    {
        /// <summary>
        /// Defaults to both a length byte and a zero terminator.
        /// </summary>
        public Utf8String(string value) : this(value, StringProperties.ZeroTerminated | StringProperties.IncludeLength)
        {
        }

        public Utf8String(string value, StringProperties properties) : base(value, Encoding.UTF8, properties)
        {
        }

        public static Utf8String From(PacketData data) => From(data.GetBytes());

        public static Utf8String From(byte[] data)
        {
            var result = StringParser.From(data);
            var text = Encoding.UTF8.GetString(result.StringBytes);

            return new Utf8String(text, result.Properties);
        }

        public static Utf8String From(PacketData data, StringProperties properties) => From(data.GetBytes(), properties);

        /// <summary>
        /// Uses the given flags instead of guessing them, for data whose first byte could pass for
        /// a length.
        /// </summary>
        public static Utf8String From(byte[] data, StringProperties properties)
        {
            var result = StringParser.From(data, properties);
            var text = Encoding.UTF8.GetString(result.StringBytes);

            return new Utf8String(text, properties);
        }
    }
}
