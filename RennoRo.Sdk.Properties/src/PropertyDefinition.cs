using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Json.Schema;
using RennoRo.Sdk.Properties.Compiler;
using RennoRo.Sdk.Properties.Utilities;
using RennoRo.Sdk.Properties.Validation;

namespace RennoRo.Sdk.Properties;

/// <summary>
/// One entry of a definition document's "properties" object: an optional "valueSchema" (JSON
/// Schema of the value that set takes) and the operation lists "get", "set", "watch" and
/// "execute", each optional. An absent list is null.
/// </summary>
class PropertyDefinition
{
    PropertyDefinition(string name, JsonObject json, ICompiler<IOperation> compiler)
    {
        Name = name;
        Validator = json.MapOrDefault<IPropertyValueValidator?>("valueSchema", schema => new PropertyValueValidator(JsonSchema.FromText(schema.ToJsonString())), null);
        Get = Compile(json, "get", compiler);
        Set = Compile(json, "set", compiler);
        Watch = Compile(json, "watch", compiler);
        Execute = Compile(json, "execute", compiler);
    }

    public string Name { get; }
    public IPropertyValueValidator? Validator { get; }
    public IReadOnlyList<IOperation>? Get { get; }
    public IReadOnlyList<IOperation>? Set { get; }
    public IReadOnlyList<IOperation>? Watch { get; }
    public IReadOnlyList<IOperation>? Execute { get; }

    static IReadOnlyList<IOperation>? Compile(JsonObject json, string list, ICompiler<IOperation> compiler) =>
        json.MapOrDefault<IReadOnlyList<IOperation>?>(list, operations => compiler.CompileRange(operations.AsArray()).ToArray(), null);

    /// <summary>
    /// Reads a document: { "properties": { "name": { ... }, ... } }. Comments and trailing commas
    /// are allowed.
    /// </summary>
    public static IReadOnlyDictionary<string, PropertyDefinition> ReadDocument(string text, ICompiler<IOperation> compiler)
    {
        var document = JsonNode.Parse(text, documentOptions: LaxJsonSerializer.Options)?.AsObject() ??
                       throw new PropertyDeclarationException("The definition document is empty");

        return document.GetRequiredProperty("properties").AsObject()
                       .ToDictionary(property => property.Key,
                                     property => new PropertyDefinition(property.Key, (property.Value ?? throw PropertyDeclarationException.RequiredFieldMissing(property.Key)).AsObject(), compiler));
    }
}
