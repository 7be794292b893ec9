using System;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Properties;

/// <summary>
/// One named property of one device.
/// </summary>
public interface IProperty
{
    /// <summary>
    /// Reads the value from the device.
    /// </summary>
    Task<PropertyValue> Get();

    /// <summary>
    /// True when the definition has a watch list.
    /// </summary>
    bool IsWatchable { get; }

    /// <summary>
    /// Emits each value the device reports, from the moment of subscription.
    /// </summary>
    IObservable<PropertyValue> Watch { get; }
}
