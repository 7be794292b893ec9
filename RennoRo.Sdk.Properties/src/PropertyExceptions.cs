using System.Text.Json.Nodes;
using RennoRo.Sdk.Properties.Validation;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Properties;

/// <summary>
/// A definition that cannot be compiled or run as written.
/// </summary>
public class PropertyDeclarationException : FenlarioException
{
    public PropertyDeclarationException(string message) : base(message)
    {
    }

    public static PropertyDeclarationException RequiredFieldMissing(string fieldName) =>
        new("The required field '" + fieldName + "' is missing");
}

/// <summary>
/// A value that an operation cannot work with.
/// </summary>
public class PropertyValueException : FenlarioException
{
    public PropertyValueException(string message) : base(message)
    {
    }
}

/// <summary>
/// A JSON value of the wrong type; Json is the JSON it was found in.
/// </summary>
public class PropertyValidationException : FenlarioException
{
    public PropertyValidationException(string message, JsonNode? json) : base(message + " in " + json?.ToJsonString())
    {
        Json = json;
    }

    public JsonNode? Json { get; }
}

/// <summary>
/// A property value that its value schema refuses; the message lists the broken constraints.
/// </summary>
public class PropertyValueValidationException : FenlarioException
{
    public PropertyValueValidationException(string message, ValidationError error) :
        base(message + ": " + string.Join(" ", error.Constraints.Select(c => c.ToString())))
    {
        Error = error;
    }

    public ValidationError Error { get; }
}
