/*
 * A property value that holds an arbitrary JSON node exactly as it was given, with no conversion.
 */
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties;

public class JsonPropertyValue : PropertyValue
{
    public JsonPropertyValue(JsonNode value)
    {
        Value = value;
    }

    public JsonNode Value { get; }

    internal override JsonNode ToJsonNode() => Value;


    /// <inheritdoc />
    public override bool Equals(PropertyValue? other)
    {
        // Only another JsonPropertyValue can be equal, and the nodes are compared with their own
        // Equals rather than the base class's deep comparison.
        return other is JsonPropertyValue otherValue && otherValue.Value.Equals(Value);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }
    
    /// <inheritdoc />
    public override string ToString()
    {
        return Value.ToString();
    }
}
