/*
 * Binds the definitions read from one document to devices. CreateProperties makes a Property for
 * each requested name, and DeviceProperties looks them up by name and opens transactions over
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Properties;

class PropertyFactory : IPropertyFactory
{
    readonly IReadOnlyDictionary<string, PropertyDefinition> definitions;

    public PropertyFactory(IReadOnlyDictionary<string, PropertyDefinition> definitions)
    {
        this.definitions = definitions;
    }

    /// <summary>
    /// All the work is done before the Task is made, so an unknown name throws from the call
    /// itself. Distinct keeps a repeated name, as in ["a","a"], from making ToDictionary throw.
    /// </summary>
    public Task<IDeviceProperties> CreateProperties(IDevice device, string[] propertyNames) =>
        Task.FromResult<IDeviceProperties>(new DeviceProperties(
            propertyNames.Distinct().ToDictionary(
                name => name,
                name => new Property(definitions.TryGetValue(name, out var definition)
                                         ? definition
                                         : throw new PropertyDeclarationException("Unknown property '" + name + "'"),
                                     device))));
}

class DeviceProperties : IDeviceProperties
{
    readonly Dictionary<string, Property> properties;

    public DeviceProperties(Dictionary<string, Property> properties)
    {
        this.properties = properties;
    }

    public IProperty this[string propertyName] => Find(propertyName);

    /// <summary>
    /// Returns the concrete Property, which PropertyTransaction needs for its Definition and Run.
    /// </summary>
    public Property Find(string propertyName) =>
        properties.TryGetValue(propertyName, out var property)
            ? property
            : throw new PropertyDeclarationException("The property '" + propertyName + "' was not created for this device");

    public IPropertyTransaction StartTransaction() => new PropertyTransaction(this);
}
