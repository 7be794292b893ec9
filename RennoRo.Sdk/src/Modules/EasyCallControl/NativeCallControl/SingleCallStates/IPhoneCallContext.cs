/*
 * The single-call counterpart of the context, with no held state: it only moves between idle,
 * incoming and active.
 */
namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.SingleCallStates;

internal interface IPhoneCallContext
{
    void SetState(ISinglePhoneCall newState);
    ActiveCall SetStateToActiveCall();
    IncomingCall SetStateToIncomingCall();
    Idle SetStateToIdle();
}
