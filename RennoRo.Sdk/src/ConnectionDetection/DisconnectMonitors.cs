using System;
using System.Reactive;
using System.Reactive.Linq;
using RennoRo.Sdk.Comm;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using RennoRo.Sdk.GNP;
using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.ToolsAndHelpers;
using Address = RennoRo.Sdk.LanvaRen.Address;

namespace RennoRo.Sdk.ConnectionDetection;

/// <summary>A root connection is gone when the connector detaches its transport id.</summary>
internal sealed class RootConnectionDisconnectMonitor : IDisconnectMonitor
{
    public RootConnectionDisconnectMonitor(string transportId, ITransport transport)
    {
        Disconnect = transport.DeviceConnectorEvents
            .OfType<EventDetach>()
            .Where(detach => detach.Id == transportId)
            .Take(1)
            .ToUnit()
            .Do(_ => IsDisconnected = true)
            .ShareReplayHot();
    }

    public IObservable<Unit> Disconnect { get; }
    public bool IsDisconnected { get; private set; }
}

/// <summary>
/// A device behind a dongle is gone when the dongle is, when the dongle reports a DETACH_EVENT, or when the
/// computer suspends (the dongle is asked again on resume).
/// </summary>
internal sealed class ChildConnectionDisconnectMonitor : IDisconnectMonitor
{
    public ChildConnectionDisconnectMonitor(IConnectionInternal parent, IPowerModeChangeDetector powerModeChangeDetector, Address address)
    {
        var detachEvents = parent.TryGetChannel<IDefaultGnpChannel>(out var parentGnp)
            ? parentGnp.Events.Where(packet => packet.Subcommand == DeviceSubcommand.DetachEvent).ToUnit()
            : Observable.Never<Unit>();

        Disconnect = parent.OnDisconnect
            .Merge(powerModeChangeDetector.WhenIsSuspended)
            .Merge(detachEvents)
            .Take(1)
            .Do(_ => IsDisconnected = true)
            .ShareReplayHot();
    }

    public IObservable<Unit> Disconnect { get; }
    public bool IsDisconnected { get; private set; }
}
