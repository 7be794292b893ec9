using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Modules.CallControl.CallLock;

/// <summary>
/// The call lock of one device, taken on the connection that call control uses.
/// </summary>
internal class DeviceCallLock : IDeviceCallLock
{
    private readonly ConnectionCallLock connectionCallLock;
    private readonly IDevice device;
    private readonly ILogger logger;
    private readonly string transportId;
    private readonly BehaviorSubject<bool> lockHeld = new(false);

    public DeviceCallLock(ConnectionCallLock connectionCallLock, IDevice device, IConnection connection, ILogger logger)
    {
        this.connectionCallLock = connectionCallLock;
        this.device = device;
        this.logger = logger;
        transportId = connection.Id.TransportId;
        // The connector may take the lock back, e.g. for another application; a lost connection
        // loses it too.
        connectionCallLock.CallLockReleased.Where(id => id == transportId)
                          .Select(_ => false)
                          .Merge(connection.OnDisconnect.Select(_ => false))
                          .Subscribe(lockHeld.OnNext);
    }

    /// <summary>
    /// Replays the current value; it changes before TryTakeCallLock and ReleaseCallLock complete.
    /// </summary>
    public IObservable<bool> LockHeld => lockHeld.DistinctUntilChanged();

    public async Task<bool> TryTakeCallLock()
    {
        var response = await connectionCallLock.TryTakeCallLock(transportId);
        logger.Write($"Call lock for {device.Name} {(response.Acquired ? "taken" : "refused")}.");
        lockHeld.OnNext(response.Acquired);
        return response.Acquired;
    }

    public async Task ReleaseCallLock()
    {
        await connectionCallLock.ReleaseCallLock(transportId);
        lockHeld.OnNext(false);
    }
}
