/*
 * Initial state of a multi-call context before it has a call. Every call operation throws, while
 * SwapIn keeps the base class's empty behaviour.
 */
using System;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;

internal class Idle : PhoneCall
{
    public Idle(ILogger logger, IEasyCallControlChannel callControlChannel, PhoneCallContext context, ICallState callState, string callId) :
        base(logger, callControlChannel, context, callState, callId)
    {
    }

    public override MultiCallControlState State => MultiCallControlState.Idle;

    /// <summary>
    /// New calls begin through StartNewCall, which moves a fresh context straight to ActiveCall
    /// without calling this method.
    /// </summary>
    public override void StartCall() => throw new InvalidOperationException("New calls should not be started directly");

    public override void EndCall() => throw CallControlError.CannotEndCallWhenIdle;
    public override void Mute() => throw CallControlError.CannotMuteOutsideCall;
    public override void Unmute() => throw CallControlError.CannotMuteOutsideCall;
    public override void Hold() => throw CallControlError.CannotHoldWhenIdle;
    public override void Resume() => throw CallControlError.CannotResumeWhenIdle;
}
