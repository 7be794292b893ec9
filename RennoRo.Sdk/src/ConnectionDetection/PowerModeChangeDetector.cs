/*
 * Turns DeviceConnector power-mode events into three observables: every power-mode change,
 * suspends only, and resumes only.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using RennoRo.Sdk.Comm;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.ConnectionDetection;

internal class PowerModeChangeDetector(ITransport transport) : IPowerModeChangeDetector{
    public IObservable<PowerMode> WhenPowerModeChanged { get; } = transport.DeviceConnectorEvents
        .OfType<EventPowerModeChange>()
        .Select(x => x.PowerMode);

    /// <summary>
    /// Emits a Unit for each Suspend event; the PowerMode value itself is dropped.
    /// </summary>
    public IObservable<Unit> WhenIsSuspended { get; } = transport.DeviceConnectorEvents
        .OfType<EventPowerModeChange>()
        .Where(x => x.PowerMode == PowerMode.Suspend)
        .ToUnit();
    public IObservable<Unit> WhenIsResumed { get; } = transport.DeviceConnectorEvents
        .OfType<EventPowerModeChange>()
        .Where(x => x.PowerMode == PowerMode.Resume)
        .ToUnit();
}
