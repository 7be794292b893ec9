using System.Threading.Tasks;
using RennoRo.Sdk.Core.Types;

#pragma warning disable S101

namespace RennoRo.Sdk.Modules.EasyCallControl.Types;

/// <summary>
/// Factory for creating EasyCallControl interfaces for supported devices.
/// </summary>
public interface IEasyCallControlFactory
{
    /// <summary>
    /// Create a MultiCallControl object for the given device. Device must support easy call control as evaluated by the method
    /// SupportsEasyCallControl in the same interface.
    /// </summary>
    /// <param name="device">The device to create CallControl for.</param>
    Task<IMultiCallControl> CreateMultiCallControl(IDevice device, MultiInitialState? initialState = null);

    /// <summary>
    /// Create a SingleCallControl object for the given device. Device must support easy call control as evaluated by the method
    /// SupportsEasyCallControl in the same interface.
    /// </summary>
    /// <param name="device">The device to create CallControl for.</param>
    Task<ISingleCallControl> CreateSingleCallControl(IDevice device, SingleInitialState? initialState = null);

    /// <summary>
    /// Returns true if the given device supports CallControl.
    /// </summary>
    /// <param name="potentialDevice">The device to test.</param>
    bool SupportsEasyCallControl(IDevice potentialDevice);
}
#pragma warning restore
