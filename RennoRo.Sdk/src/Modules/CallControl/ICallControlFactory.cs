using System.Threading.Tasks;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Modules.CallControl;

/// <summary>
/// Factory creating CallControl objects.
/// </summary>
public interface ICallControlFactory
{
    /// <summary>
    /// Create a CallControl object for the given device. Device must support call control as evaluated by the method
    /// SupportsCallControl in the same interface.
    /// </summary>
    /// <param name="device">The device to create CallControl for.</param>
    Task<ICallControl> CreateCallControl(IDevice device);

    /// <summary>
    /// Returns true if the given device supports CallControl.
    /// </summary>
    /// <param name="device">The device to test.</param>
    bool SupportsCallControl(IDevice device);
}
