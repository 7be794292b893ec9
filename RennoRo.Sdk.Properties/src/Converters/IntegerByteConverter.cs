/*
 * Converts fixed-size unsigned big-endian integer payloads into JSON numbers and back. The size is
 * checked when the converter is built, and both directions reject data that does not match it.
 */
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Converters;

/// <summary>
/// An unsigned big-endian integer of a fixed number of bytes (1 to 4).
/// </summary>
class IntegerByteConverter : IByteConverter
{
    readonly int size;

    public IntegerByteConverter(int size)
    {
        // A limit of 4 bytes keeps every value well inside a long, with no sign problems.
        this.size = size is >= 1 and <= 4 ? size : throw new PropertyDeclarationException("An integer converter takes 1 to 4 bytes, not " + size);
    }

    public JsonNode Deserialize(byte[] data)
    {
        if (data.Length != size)
            throw new PropertyValueException("Expected " + size + " byte(s) for an integer, but got " + data.Length);

        // For example, the bytes [0x01, 0x02] become (1 << 8) | 2 = 258.
        long value = 0;
        foreach (var b in data)
            value = (value << 8) | b;

        return value;
    }

    public byte[]? Serialize(JsonNode? value)
    {
        var number = (value ?? throw new PropertyValueException("No integer value to write")).AsLong(value);
        // For example, with size 2, 65536 >> 16 = 1, so it is rejected, while 65535 fits. Negative
        // values are always rejected.
        if (number < 0 || number >> (8 * size) != 0)
            throw new PropertyValueException("The value " + number + " does not fit in " + size + " unsigned byte(s)");

        var bytes = new byte[size];
        // The least significant byte goes last. For example, 258 with size 2 gives [1, 2].
        for (var i = 0; i < size; i++)
            bytes[size - 1 - i] = (byte)(number >> (8 * i));

        return bytes;
    }
}
