using System;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties;

/// <summary>
/// Turns a packet payload into a JSON value and back, as a definition's "convert" object names it.
/// </summary>
public interface IByteConverter
{
    /// <summary>
    /// Throws when the payload does not fit the converter.
    /// </summary>
    JsonNode Deserialize(byte[] data);

    /// <summary>
    /// Null when the payload does not fit the converter.
    /// </summary>
    JsonNode? TryDeserialize(byte[] data)
    {
        try
        {
            return Deserialize(data);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Null gives an empty payload.
    /// </summary>
    byte[]? Serialize(JsonNode? value);
}
