/*
 * Sets the device mute output through the shared command queue and records the result in call
 * state. Requests from the softphone are refused outside a call or while on hold; requests from
 * other sources skip those checks. The device write happens before the state update, so if Mute
 * throws, the recorded state stays unchanged.
 */
using System.Threading.Tasks;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Modules.CallControl;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl.Commands;

/// <summary>
///     Handler responsible for mute state and signals
/// </summary>
internal class MuteHandler
{
    private readonly Modules.CallControl.ICallControl callControl;
    private readonly ICallState callState;
    private readonly CommandQueue commandQueue;

    public MuteHandler(Modules.CallControl.ICallControl callControl, ICallState callState,
        CommandQueue commandQueue)
    {
        this.callControl = callControl;
        this.callState = callState;
        this.commandQueue = commandQueue;
    }

    public Task QueueSetMute(MuteState muteState, SignalSource source)
    {
        return commandQueue.PushToQueue(() => SetMute(muteState, source));
    }

    /// <summary>
    /// The target state is read when the toggle runs, so two quick toggles flip it twice.
    /// </summary>
    public Task QueueToggleMute(SignalSource source)
    {
        return commandQueue.PushToQueue(() =>
        {
            // Any state other than Unmuted toggles to Unmuted.
            var muteState = callState.CurrentState.MuteState == MuteState.Unmuted
                ? MuteState.Muted
                : MuteState.Unmuted;

            SetMute(muteState, source);
        });
    }

    private void SetMute(MuteState muteState, SignalSource source)
    {
        // Softphone requests need at least one ongoing call.
        if (source.FromSoftphone && callState.CurrentState.OngoingCalls == 0)
            throw CallControlError.CannotMuteOutsideCall;

        // Softphone requests are also refused while on hold.
        if (source.FromSoftphone && callState.CurrentState.HoldState == HoldState.OnHold)
            throw CallControlError.CannotMuteWhileOnHold;

        // This goes through CallControl.Mute, which throws if the call lock is not held or the
        // device has no mute usage.
        callControl.Mute(muteState == MuteState.Muted);

        callState.TransitionTo(s => s with
        {
            MuteState = muteState
        });
    }
}
