/*
 * Separates string bytes from their framing. The one-argument From guesses whether a leading
 * length byte and a trailing zero byte are present and sets flags to match. It then hands them to
 * the two-argument From, which drops the framing and returns the text bytes in a
 * StringParseResult.
 */
using System;
using System.Linq;
using RennoRo.Sdk.LanvaRen.Utilities;

namespace RennoRo.Sdk.LanvaRen.DataTypes
{
    internal class StringParser
    {
        public static StringParseResult From(byte[] data)
        {
            // Empty input is returned as is with no flags, before any index is read.
            if (data.Length == 0)
            {
                return new StringParseResult(data, StringProperties.None);
            }

            var hasStringLength = IncludesLength(data);
            // data[stringLength] or the byte after it is tested as the terminator; without a
            // length byte stringLength is the last index, e.g. 2 in "hi\0".
            var stringLength = hasStringLength ? data[0] : data.Length - 1;
            var hasZeroTermination = data[stringLength] == 0 || (stringLength + 1 < data.Length && data[stringLength + 1] == 0);

            var properties = StringProperties.None;

            if (hasStringLength)
            {
                properties |= StringProperties.IncludeLength;
            }

            if (hasZeroTermination)
            {
                properties |= StringProperties.ZeroTerminated;
            }

            return From(data, properties);
        }

        public static StringParseResult From(byte[] data, StringProperties properties)
        {
            var includeLength = properties.HasFlag(StringProperties.IncludeLength);
            var dataStartOffset = includeLength ? 1 : 0;
            var stringLength = includeLength
                ? Math.Min(data[0], data.Length - 1)
                : data.Length;
            // The first zero byte anywhere ends the text and overrides the length byte, and
            // ZeroTerminated is not read. For [3,'h','i',0] the zero at index 3 gives 3 - 1 = 2
            // bytes.
            var indexOfNull = data.IndexOf(b => b == 0x00);
            if (indexOfNull > -1)
            {
                stringLength = indexOfNull - dataStartOffset;
            }

            var stringByteArray = data.Skip(dataStartOffset).Take(stringLength).ToArray();

            return new StringParseResult(stringByteArray, properties);
        }

        private static bool IncludesLength(byte[] data) => data[0] == data.Length - 1 || (data[0] < data.Length && data[data[0]] == 0x00) || ((data[0] + 1 < data.Length) && data[data[0] + 1] == 0x00);
    }

    internal class StringParseResult
    {
        public StringParseResult(byte[] input, StringProperties properties)
        {
            StringBytes = input;
            Properties = properties;
        }

        public byte[] StringBytes { get; }

        public StringProperties Properties { get; }
    }
}
