using System.Threading.Tasks;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Properties;

/// <summary>
/// Makes the properties of its definition document for a device.
/// </summary>
public interface IPropertyFactory
{
    /// <summary>
    /// Throws PropertyDeclarationException for a name the document does not define.
    /// </summary>
    Task<IDeviceProperties> CreateProperties(IDevice device, string[] propertyNames);
}

/// <summary>
/// The properties that CreateProperties made for one device, by name.
/// </summary>
public interface IDeviceProperties
{
    IProperty this[string propertyName] { get; }

    IPropertyTransaction StartTransaction();
}
