using System.Text.Json.Nodes;
using RennoRo.Sdk.LanvaRen.DataTypes;

namespace RennoRo.Sdk.Properties.Converters;

/// <summary>
/// A UTF-8 string in LanvaRen's layout: length-prefixed and zero-terminated when written; when
/// read, the layout is worked out from the bytes.
/// </summary>
class Utf8StringByteConverter : IByteConverter
{
    public JsonNode Deserialize(byte[] data) =>
        data.Length > 0 ? Utf8String.From(data).Value : throw new PropertyValueException("Expected a string, but got an empty payload");

    public byte[]? Serialize(JsonNode? value) =>
        new Utf8String((value ?? throw new PropertyValueException("No string value to write")).GetVariableAs<string>(value)).GetBytes();
}
