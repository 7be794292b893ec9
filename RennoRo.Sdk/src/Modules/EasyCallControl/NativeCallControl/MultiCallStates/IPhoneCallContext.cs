/*
 * The context for multi-call states: it sets a new state, creates a further call context, moves to
 * active or held, or terminates the call.
 */
namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;

internal interface IPhoneCallContext
{
    void SetState(IMultiPhoneCall newState);
    IPhoneCallContext CreateNewCall();
    ActiveCall SetStateToActiveCall();
    HeldCall SetStateToOnHold();
    void TerminateCall();
}
