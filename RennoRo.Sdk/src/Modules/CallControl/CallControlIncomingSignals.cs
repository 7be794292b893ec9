using System;
using System.Linq;
using System.Reactive.Linq;
using RennoRo.Sdk.Comm.Hid;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.CallControl.Signals;

namespace RennoRo.Sdk.Modules.CallControl;

/// <summary>
/// Turns the device's HID input reports into call control signals. They pass while this
/// application holds the call lock or has the softphone focus.
/// </summary>
internal class CallControlIncomingSignals
{
    private const int TelephonyPage = 0x0B;
    private const int ConsumerPage = 0x0C;

    /// <summary>
    /// The telephony "Drop" usage. Call control takes it as the device rejecting a ringing call.
    /// </summary>
    private const int DropUsage = 0x26;

    private readonly IHidIOChannel hidChannel;
    private readonly IObservable<bool> softphoneInFocus;
    private readonly IObservable<bool> lockHeld;
    private readonly ILogger logger;

    public CallControlIncomingSignals(IHidIOChannel hidChannel, IObservable<bool> softphoneInFocus,
        IObservable<bool> lockHeld, ILogger logger)
    {
        this.hidChannel = hidChannel;
        this.softphoneInFocus = softphoneInFocus;
        this.lockHeld = lockHeld;
        this.logger = logger;
    }

    public IObservable<ICallControlSignal> Setup()
    {
        var ours = softphoneInFocus.CombineLatest(lockHeld, (inFocus, held) => inFocus || held);

        return hidChannel.InputReports
                         .WithLatestFrom(ours, (report, isOurs) => (report, isOurs))
                         .Where(x => x.isOurs)
                         .Select(x => ToSignal(x.report))
                         .OfType<ICallControlSignal>()
                         .Do(signal => logger.Write($"Device signal: {signal}"));
    }

    private CallControlSignal? ToSignal(Report report)
    {
        var value = report.Data.Any(b => b != 0);
        // The volume keys of the consumer page are relative: a value is a step, not a state.
        return (report.Usage.Page, report.Usage.Id) switch
        {
            (TelephonyPage, DropUsage) => new CallControlSignal(SignalType.RejectCall, value, ValueChangeType.Absolute),
            (TelephonyPage, var id) => new CallControlSignal(
                Enum.IsDefined(typeof(SignalType), id) ? (SignalType)id : SignalType.UnknownSignal, value, ValueChangeType.Absolute),
            (ConsumerPage, (int)SignalType.AltVolumeUp or (int)SignalType.AltVolumeDown) =>
                new CallControlSignal((SignalType)report.Usage.Id, value, ValueChangeType.Relative),
            _ => null
        };
    }
}

internal sealed record CallControlSignal(SignalType Type, bool Value, ValueChangeType ValueChangeType) : ICallControlSignal
{
    public override string ToString() => $"{Type} [{Value}, {ValueChangeType}]";
}
