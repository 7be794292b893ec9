using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using RennoRo.Sdk.Comm;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;

namespace RennoRo.Sdk.Modules.CallControl;

/// <summary>
/// This application as a softphone: it tells the connector who it is, and follows whether it has
/// the focus among the softphones. Without FenlarioDirect it always has.
/// </summary>
internal class Softphone
{
    private readonly ITransport transport;
    private readonly ILogger logger;
    private readonly BehaviorSubject<bool> inFocus = new(true);

    public Softphone(ITransport transport, FenlarioDirectDetector fenlarioDirectDetector, ILogger logger)
    {
        this.transport = transport;
        this.logger = logger;
        fenlarioDirectDetector.FenlarioDirectInstallationConfirmation
                              .Where(installed => installed)
                              .Take(1)
                              .SelectMany(_ => transport.DeviceConnectorEvents.OfType<EventSoftphoneInFocus>())
                              .Subscribe(focus => inFocus.OnNext(focus.InFocus));
    }

    public IObservable<bool> SoftphoneInFocus => inFocus.DistinctUntilChanged();

    public void SetSharedSoftphoneInfo(Config? config)
    {
        if (config?.AppId is null && config?.AppName is null) return;

        logger.Write($"Softphone: {config.AppName} ({config.AppId})");
        transport.WriteAction(new ActionSetSoftphoneInfo(config.AppId!, config.AppName!));
    }
}
