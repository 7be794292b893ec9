using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.ToolsAndHelpers;

/// <summary>
/// Returns a device that matches the predicate, either from the current list or the next one added.
/// </summary>
public class DeviceAwaiter : IDeviceAwaiter
{
    private readonly IApi api;

    public DeviceAwaiter(IApi api)
    {
        this.api = api;
    }

    public async Task<IDevice> WaitFor(Func<IDevice, bool> predicate)
    {
        // First, listen to the observable stream, so an addition during the check is kept:
        var deviceStream = api.DeviceAdded.FirstAsync(predicate).Replay();
        using var listening = deviceStream.Connect();

        // Then, check if this device is already connected:
        var currentDevice = api.CurrentDevices.FirstOrDefault(predicate);
        if (currentDevice != null)
        {
            // Already connected
            return currentDevice;
        }

        // Await the next device to match:
        // FirstAsync yields the first matching addition and then completes. If DeviceAdded
        // completes without one, the await throws.
        return await deviceStream;
    }
}
