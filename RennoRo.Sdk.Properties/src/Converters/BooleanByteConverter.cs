using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Converters;

/// <summary>
/// One byte: 0 is false, any other value is true; writes 1 or 0.
/// </summary>
class BooleanByteConverter : IByteConverter
{
    public JsonNode Deserialize(byte[] data) =>
        data.Length == 1 ? data[0] != 0 : throw new PropertyValueException("Expected 1 byte for a boolean, but got " + data.Length);

    public byte[]? Serialize(JsonNode? value) =>
        [(byte)((value ?? throw new PropertyValueException("No boolean value to write")).GetVariableAs<bool>(value) ? 1 : 0)];
}
