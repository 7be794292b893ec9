/*
 * Builds the exceptions that call control throws when the call state or the device rules a request
 * out. The constructor is private, so each one comes from a named factory with a fixed message.
 */
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl;

/// <summary>
/// A call control request that the current call state or the device does not allow.
/// </summary>
public class CallControlError : SdkUsageException
{
    private CallControlError(string message) : base(message)
    {
    }

    public static CallControlError CallControlNotSupported(IDevice device) =>
        new($"Device {device.Name} does not support call control.");

    /// <summary>
    /// The limit comes from the caller and goes into the text, e.g. 2 gives "No more than 2 calls
    /// can be in progress."
    /// </summary>
    public static CallControlError MaxCallsExceeded(int maxCalls) =>
        new($"No more than {maxCalls} calls can be in progress.");

    /// <summary>
    /// These properties build a new exception on every read, so two throws of the same property
    /// throw two distinct objects.
    /// </summary>
    public static CallControlError SingleActiveCall => new("A call is already active; only one call is allowed.");
    public static CallControlError CannotAcceptWithNoIncomingCall => new("Cannot accept: no incoming call.");
    public static CallControlError CannotRejectWithNoIncomingCall => new("Cannot reject: no incoming call.");
    public static CallControlError CannotMuteOutsideCall => new("Cannot mute or unmute outside a call.");
    public static CallControlError CannotMuteWhileOnHold => new("Cannot mute or unmute while the call is on hold.");
    public static CallControlError CannotEndCallWhenIdle => new("Cannot end a call: no call is ongoing.");
    /// <summary>
    /// HookHandler.EndCall chooses this over CannotEndCallWhenIdle when no call is ongoing but an
    /// incoming call awaits a response.
    /// </summary>
    public static CallControlError CannotEndCallWhenRinging => new("Cannot end a call while an incoming call is ringing.");
    public static CallControlError CannotStartCallWhenRinging => new("Cannot start a call while an incoming call is ringing.");
    public static CallControlError CannotHoldWhenIdle => new("Cannot hold: no call is ongoing.");
    public static CallControlError CannotResumeWhenIdle => new("Cannot resume: no call is ongoing.");
    public static CallControlError CannotResumeWhenActive => new("Cannot resume: the call is already active.");
    public static CallControlError IncomingCallAlreadySignaled => new("An incoming call is already being signaled.");
}
