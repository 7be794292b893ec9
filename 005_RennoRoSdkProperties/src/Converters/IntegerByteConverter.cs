using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Converters;

/// <summary>
/// An unsigned little-endian integer of a fixed number of bytes (1 to 4).
/// </summary>
class IntegerByteConverter : IByteConverter
{
    readonly int size;

    public IntegerByteConverter(int size)
    {
        this.size = size is >= 1 and <= 4 ? size : throw new PropertyDeclarationException("An integer converter takes 1 to 4 bytes, not " + size);
    }

    public JsonNode Deserialize(byte[] data)
    {
        if (data.Length != size)
            throw new PropertyValueException("Expected " + size + " byte(s) for an integer, but got " + data.Length);

        long value = 0;
        for (var i = size - 1; i >= 0; i--)
            value = (value << 8) | data[i];

        return value;
    }

    public byte[]? Serialize(JsonNode? value)
    {
        var number = (value ?? throw new PropertyValueException("No integer value to write")).AsLong(value);
        if (number < 0 || number >> (8 * size) != 0)
            throw new PropertyValueException("The value " + number + " does not fit in " + size + " unsigned byte(s)");

        var bytes = new byte[size];
        for (var i = 0; i < size; i++)
            bytes[i] = (byte)(number >> (8 * i));

        return bytes;
    }
}
