using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using RennoRo.Sdk.Comm;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;

namespace RennoRo.Sdk.Modules.CallControl.CallLock;

/// <summary>
/// Asks the device connector for the call lock of a transport id, and reports the locks it
/// releases.
/// </summary>
internal class ConnectionCallLock : IConnectionCallLock
{
    private readonly ITransport transport;

    public ConnectionCallLock(ITransport transport)
    {
        this.transport = transport;
    }

    public IObservable<string> CallLockReleased =>
        transport.DeviceConnectorEvents.OfType<EventCallLockReleased>().Select(e => e.TransportId!);

    public async Task<EventResponseCallLock> TryTakeCallLock(string transportId)
    {
        // Listens before asking, so the answer cannot pass unseen.
        var response = transport.DeviceConnectorEvents.OfType<EventResponseCallLock>()
                                .FirstAsync(e => e.TransportId == transportId)
                                .ToTask();
        await transport.WriteAction(new ActionRequestCallLock(transportId));
        return await response;
    }

    public Task ReleaseCallLock(string transportId)
    {
        return transport.WriteAction(new ActionReleaseCallLock(transportId));
    }
}
