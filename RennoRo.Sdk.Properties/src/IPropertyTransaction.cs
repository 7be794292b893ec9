using System.Threading.Tasks;

namespace RennoRo.Sdk.Properties;

/// <summary>
/// Collects writes and actions of one device's properties; Commit runs them in the order given.
/// </summary>
public interface IPropertyTransaction
{
    /// <summary>
    /// Throws PropertyValueValidationException at once when the value breaks the property's
    /// value schema.
    /// </summary>
    void Set(string propertyName, PropertyValue value);

    void Execute(string propertyName);

    Task Commit();
}
