using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Converters;

/// <summary>
/// For payloads that carry nothing: writes an empty payload and reads an empty one as {}, so that
/// an event without data still gives a value.
/// </summary>
class EmptyByteConverter : IByteConverter
{
    public JsonNode Deserialize(byte[] data) =>
        data.Length == 0 ? new JsonObject() : throw new PropertyValueException("Expected an empty payload, but got " + data.Length + " byte(s)");

    public byte[]? Serialize(JsonNode? value) => [];
}
