/*
 * Idle is 0, so a default value of this enum reads as Idle.
 */
namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;

internal enum MultiCallControlState
{
    Idle,
    ActiveCall,
    IncomingCall,
    OnHold
}
