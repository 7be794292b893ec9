/*
 * Waits for the device to report a list of call-control signals in order, while the shared call
 * state ignores those signals. The sequence ends after every entry has matched or after a quiet
 * gap, and the ignored list is cleared when it ends.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.CallControl.Signals;

namespace RennoRo.Sdk.Modules.EasyCallControl.Helpers;

internal class AwaitSignals
{
    private readonly IObservable<ICallControlSignal> deviceSignals;
    private readonly ICallState callState;
    private readonly ILogger logger;
    private readonly TimeSpan signalTimeout;

    public AwaitSignals(IObservable<ICallControlSignal> deviceSignals, ICallState callState, ILogger logger,
        TimeSpan signalTimeout)
    {
        this.deviceSignals = deviceSignals;
        this.callState = callState;
        this.logger = logger;
        this.signalTimeout = signalTimeout;
    }

    public AwaitSignals(IObservable<ICallControlSignal> deviceSignals, ICallState callState, ILogger logger) : this(
        deviceSignals, callState, logger, TimeSpan.FromSeconds(1))
    {
    }
    

    public IObservable<Unit> Listen((SignalType type, bool value)[] signalList)
    {
        if (signalList.Length == 0)
        {
            return Observable.Return(Unit.Default);
        }

        // This transition runs as soon as Listen is called. The Finally that clears it runs only
        // when the returned sequence ends or is disposed, so the result must be subscribed.
        callState.TransitionTo(s => s with
        {
            IgnoreSignals = signalList
        });

        var index = 0;

        return deviceSignals
            .SelectMany(signal =>
            {
                // Only the entry at index can match. For [(A, true), (B, false)], an early (B,
                // false) is dropped because index 0 still expects (A, true).
                var (type, value) = signalList[index];
                if (signal.Type == type && signal.Value == value)
                {
                    logger.Write($"Resolve awaited signal: {type} [{value}]", LogLevel.Info, StackLayer.NetLib);
                    index++;
                    return Observable.Return(Unit.Default);
                }

                return Observable.Empty<Unit>();
            })
            .Take(signalList.Length)
            .Timeout(signalTimeout)
            .Catch((Exception _) =>
            {
                // Any upstream error, including the timeout, becomes a single Unit. The message
                // lists every expected signal, matched or not.
                var signals = string.Join(", ",
                    signalList.Select(expected => $"{expected.type}: {expected.value}").ToArray());

                logger.Write($"Missing signals for {signals}. State recovered.", LogLevel.Info, StackLayer.NetLib);

                return Observable.Return(Unit.Default);
            })
            .Finally(callState.ClearIgnoredSignals);
    }
}
