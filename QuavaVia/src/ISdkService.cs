/*
 * Contract for the device SDK layer: start and stop, device listing, getting, setting and calling
 * properties by product ID, event streams, and waiting for a device.
 */
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Properties;
using Newtonsoft.Json.Linq;

namespace QuavaVia;

public interface ISdkService
{
    Task InitializeAsync();

    void Shutdown();

    Task<List<Device>> ListDevices();

    Task<List<PropertyResult>> GetProperty(int pid, string propertyName);

    Task SetProperty(int pid, Dictionary<string, JToken> properties);

    Task CallProperty(int pid, string name);

    Task<IObservable<IDevice>> AddDeviceWatch(string eventName);

    Task<IObservable<PropertyValue>> AddPropertyWatch(int pid, string propertyName);

    Task WaitForDeviceReady(int pid);
}
