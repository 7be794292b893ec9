using RennoRo.Sdk.Core.Types;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Maintenance;

/// <summary>
/// Interface responsible for sending a reboot signal to a certain device.
/// </summary>
public interface IDeviceRebooter
{
    /// <summary>
    /// Sends a reboot command to the given device using a device-specific implementation.
    /// </summary>
    /// <param name="device">The device that should be rebooted.</param>
    /// <returns>A task that completes when the command has been sent.</returns>
    Task Reboot(IDevice device);
}
