#pragma warning disable CA1027

namespace RennoRo.Sdk.Modules.EasyCallControl.Types;

/// <summary>
/// Defines what to do if another call is already ongoing when calling EasyCallControl.AcceptIncomingCall().
/// Default behavior is EndCurrent.
/// </summary>
public enum AcceptIncomingCallBehavior { HoldCurrent, EndCurrent }
#pragma warning restore
