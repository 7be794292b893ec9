/*
 * Adds accepting an incoming call to the base phone call contract.
 */
namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.SingleCallStates;

internal interface ISinglePhoneCall : IPhoneCall
{
   void AcceptIncomingCall();
}
