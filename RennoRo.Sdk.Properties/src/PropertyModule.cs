using System.IO;
using System.Threading.Tasks;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Properties.Compiler;
using RennoRo.Sdk.Properties.Gnp;
using RennoRo.Sdk.Properties.Hid;
using RennoRo.Sdk.Properties.NonDeviceOperations;

namespace RennoRo.Sdk.Properties;

/// <summary>
/// Entry point of the properties: makes a property factory from the built-in definition document
/// (Definitions/properties.json, embedded) or from a document file of the same format.
/// </summary>
public class PropertyModule
{
    const string BuiltInDefinitions = "RennoRo.Sdk.Properties.properties.json";

    readonly ICompiler<IOperation> operationCompiler;

    public PropertyModule(IApi api)
    {
        // The api must also implement IApiInternal, as for the call control factories.
        var logger = ((IApiInternal)api).Logger;

        operationCompiler = new JoinedCompiler<IOperation>(new NonDeviceOperationCompiler(),
                                                          new GnpOperationCompiler(logger),
                                                          HidOperationCompiler.Instance);
    }

    public async Task<IPropertyFactory> CreatePropertyFactory()
    {
        using var reader = new StreamReader(typeof(PropertyModule).Assembly.GetManifestResourceStream(BuiltInDefinitions)!);

        return Create(await reader.ReadToEndAsync());
    }

    public async Task<IPropertyFactory> CreatePropertyFactoryFromFile(string path) =>
        Create(await File.ReadAllTextAsync(path));

    IPropertyFactory Create(string document) =>
        new PropertyFactory(PropertyDefinition.ReadDocument(document, operationCompiler));
}
