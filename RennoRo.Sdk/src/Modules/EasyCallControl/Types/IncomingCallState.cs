/*
 * The stages of an incoming call, from none, through awaiting and resolving a response, to the
 * outcome.
 */
namespace RennoRo.Sdk.Modules.EasyCallControl.Types;

internal enum IncomingCallState
{
    NoIncoming, AwaitingResponse, ResolvingResponse, Accepted, Rejected
}
