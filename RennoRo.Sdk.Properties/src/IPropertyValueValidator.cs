using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties;

public interface IPropertyValueValidator
{
    /// <summary>
    /// Throws PropertyValueValidationException when jsonValue, the JSON form of value, is refused.
    /// </summary>
    void Validate(PropertyValue value, JsonNode? jsonValue);
}
