using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties;

/// <summary>
/// The named JSON variables that the operations of one run read and write. A property's value
/// travels under "return". Not a JsonObject, so one node may be stored under several names.
/// </summary>
public class Context : Dictionary<string, JsonNode?>
{
    /// <summary>
    /// A missing variable reads as null instead of throwing.
    /// </summary>
    public new JsonNode? this[string name]
    {
        get => TryGetValue(name, out var value) ? value : null;
        set => base[name] = value;
    }

    /// <summary>
    /// A missing variable, or one holding JSON null, is an error of the definition given in src.
    /// </summary>
    public JsonNode GetMandatory(string name, JsonNode? src) =>
        this[name] ?? throw new PropertyDeclarationException("The variable '" + name + "' is not set" + (src is null ? "" : " in " + src.ToJsonString()));
}
