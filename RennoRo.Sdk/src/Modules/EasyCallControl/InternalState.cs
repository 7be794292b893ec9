/*
 * Immutable snapshot of call-control state; its defaults describe no calls. Changes yield new
 * copies through init-only properties.
 */
using RennoRo.Sdk.Modules.CallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl;

internal sealed record InternalState
{
    public int               OngoingCalls { get; init; }
    public MuteState         MuteState    { get; init; } = MuteState.NoOngoingCalls;
    public HoldState         HoldState    { get; init; } = HoldState.NoOngoingCalls;
    public IncomingCallState IncomingCall { get; init; } = IncomingCallState.NoIncoming;

    public (SignalType, bool)[] IgnoreSignals { get; init; } = [];
    public int SwapToggle { get; init; } = 0;

    /// <summary>
    /// Returns the flipped value (1 becomes 0, any other value becomes 1) without changing
    /// SwapToggle itself.
    /// </summary>
    public int ToggleSwap()
    {
        return SwapToggle == 1 ? 0 : 1;
    }
}
