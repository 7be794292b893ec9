/*
 * Creates a connection on a thread-pool task for each device the connector reports as attached,
 * and publishes it as a connection event. For a dongle, it keeps probing for a headset behind it
 * and publishes that as a child event. The first device-scan-complete event freezes the list of
 * attach tasks started so far, and InitialScanComplete fires once all of them, including each
 * dongle's first headset probe, have finished. Publishing goes through Emit under one lock, which
 * the scan completion also takes.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using RennoRo.Sdk.Comm;
using RennoRo.Sdk.Comm.Hid;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using RennoRo.Sdk.GNP;
using RennoRo.Sdk.GNP.Serialization;
using RennoRo.Sdk.LanvaRen;
using Address = RennoRo.Sdk.LanvaRen.Address;

namespace RennoRo.Sdk.ConnectionDetection;

/// <summary>
/// Turns the connector's attach events into connection events, and a dongle's headset into a child connection
/// event of its own. InitialScanComplete waits for the connections of the devices attached before the
/// connector's device-scan-complete.
/// </summary>
internal sealed class ConnectionDetector : IConnectionDetector
{
    /// <summary>
    /// Passed to the first headset probe behind a new dongle; that probe is awaited inside Connect,
    /// so it counts toward the initial scan.
    /// </summary>
    private static readonly TimeSpan ChildDiscoveryPatience = TimeSpan.FromSeconds(1.5);

    /// <summary>The address at which a dongle reaches its headset.</summary>
    private static readonly Address ChildAddress = Address.Headset1;

    private readonly IConnectionFactory connectionFactory;
    private readonly IPowerModeChangeDetector powerModeChangeDetector;
    private readonly ILogger logger;
    private readonly Subject<IConnectionEvent> connectionEvents = new();
    /// <summary>
    /// An AsyncSubject, so a subscriber arriving after completion still receives the single Unit.
    /// </summary>
    private readonly AsyncSubject<Unit> initialScanComplete = new();
    /// <summary>
    /// Attach tasks started before the first scan-complete event; later attaches are neither
    /// tracked nor waited for.
    /// </summary>
    private readonly List<Task> scanTasks = new();
    private bool scanComplete;

    public ConnectionDetector(ITransport transport, IConnectionFactory connectionFactory,
        IPowerModeChangeDetector powerModeChangeDetector, ILogger logger)
    {
        this.connectionFactory = connectionFactory;
        this.powerModeChangeDetector = powerModeChangeDetector;
        this.logger = logger;

        transport.DeviceConnectorEvents.OfType<EventAttach>().Subscribe(OnAttach);
        // Take(1) makes only the first scan-complete event count.
        transport.DeviceConnectorEvents.OfType<EventDeviceScanComplete>().Take(1).Subscribe(_ => OnScanComplete());
    }

    public IObservable<IConnectionEvent> ConnectionEvents => connectionEvents.AsObservable();

    public IObservable<Unit> InitialScanComplete => initialScanComplete.AsObservable();

    private void OnAttach(EventAttach attach)
    {
        var task = Task.Run(() => Connect(attach));
        lock (scanTasks)
        {
            // Checked under the same lock that OnScanComplete sets the flag under, so each task is
            // either in its snapshot or left out for good.
            if (!scanComplete) scanTasks.Add(task);
        }
    }

    private async void OnScanComplete()
    {
        Task[] pending;
        lock (scanTasks)
        {
            scanComplete = true;
            pending = scanTasks.ToArray();
        }

        // Connect catches its own exceptions, so a device that fails to connect does not keep this
        // from completing.
        await Task.WhenAll(pending);
        // Taken so completion cannot interleave with an Emit running on another task.
        lock (connectionEvents)
        {
            initialScanComplete.OnNext(Unit.Default);
            initialScanComplete.OnCompleted();
        }
    }

    private async Task Connect(EventAttach attach)
    {
        try
        {
            var connection = await connectionFactory.CreateConnection(attach, new HidDescriptor(attach.Descriptor));
            // A null or empty serial number gives an empty list rather than one blank entry.
            var serialNumbers = string.IsNullOrEmpty(attach.SerialNumber) ? Array.Empty<string>() : new[] { attach.SerialNumber };
            var connectionEvent = new ConnectionEvent(connection, false, serialNumbers, attach.Vid, attach.Pid,
                attach.Name ?? string.Empty, attach.TransportId!);
            Emit(connectionEvent);

            // Awaited, so the dongle's first headset probe is part of this attach task.
            if (connection.DeviceType == DeviceType.Dongle) await WatchDongle(connectionEvent);
        }
        catch (Exception e)
        {
            logger.Error(e, $"Failed to connect the attached device {attach}.");
        }
    }

    /// <summary>
    /// Looks for a headset behind the dongle now, then adds one whenever the dongle reports an attach, and asks
    /// the dongle again after the computer resumes.
    /// </summary>
    private async Task WatchDongle(IConnectionEvent dongle)
    {
        // Shared by every AddChild call of this dongle. The one-slot semaphore runs these calls
        // one at a time, so overlapping attach events create at most one connected child.
        IConnectionInternal? child = null;
        var gate = new System.Threading.SemaphoreSlim(1);

        async Task AddChild()
        {
            await gate.WaitAsync();
            try
            {
                // A child that is still connected, or a dongle that is gone, ends the call without
                // probing.
                if (child is { IsConnected: true } || !dongle.Connection.IsConnected) return;
                if (!await DongleDiscovery.HasChildDeviceAt(dongle, ChildAddress)) return;

                child = await connectionFactory.CreateChildConnection(dongle.Connection, ChildAddress);
                Emit(await CreateChildEvent(dongle, child));
            }
            catch (Exception e)
            {
                logger.Error(e, $"Failed to connect the device behind the dongle {dongle.Name}.");
            }
            finally
            {
                gate.Release();
            }
        }

        if (await DongleDiscovery.HasChildDevice(dongle, ChildDiscoveryPatience)) await AddChild();

        if (!dongle.Connection.TryGetChannel<IDefaultGnpChannel>(out var gnpChannel)) return;
        // Each attach packet from the dongle starts AddChild without awaiting it, and AddChild
        // logs its own failures; this subscription ends when the dongle disconnects.
        gnpChannel.Events
            .Where(packet => packet.Subcommand == DeviceSubcommand.AttachEvent)
            .TakeUntil(dongle.Connection.OnDisconnect)
            .Subscribe(attached => _ = AddChild());
        powerModeChangeDetector.WhenIsResumed
            .TakeUntil(dongle.Connection.OnDisconnect)
            .Subscribe(_ => DongleDiscovery.SendGnpAttachEvent(dongle));
    }

    /// <summary>The headset tells its own name, serial number and product id; the vendor is the dongle's.</summary>
    private static async Task<IConnectionEvent> CreateChildEvent(IConnectionEvent dongle, IConnectionInternal child)
    {
        var gnpChannel = child.GetChannel<IDefaultGnpChannel>();

        // Any failed read gives default, so a headset that cannot report its pid gets 0 and one
        // without a name gets an empty name.
        async Task<T?> ReadOrDefault<T>(Subcommand subcommand, Func<byte[], T> deserialize)
        {
            try
            {
                return await gnpChannel.Read(subcommand).Deserialize(deserialize);
            }
            catch (Exception)
            {
                return default;
            }
        }

        var name = await ReadOrDefault(IdentSubcommand.DeviceName, data => data.ParseLengthPrefixedString());
        var serialNumber = await ReadOrDefault(IdentSubcommand.SerialNumber, data => data.ParseLengthPrefixedString());
        var pid = await ReadOrDefault(IdentSubcommand.Pid, data => (int?)UintSerialization.DeserializeUint16(data));

        // Passes true here, where Connect passes false; the vendor id and transport id are the
        // dongle's.
        return new ConnectionEvent(child, true,
            string.IsNullOrEmpty(serialNumber) ? Array.Empty<string>() : new[] { serialNumber },
            dongle.Vid, pid ?? 0, name ?? string.Empty, dongle.TransportId);
    }

    private void Emit(IConnectionEvent connectionEvent)
    {
        lock (connectionEvents)
        {
            connectionEvents.OnNext(connectionEvent);
        }
    }
}
