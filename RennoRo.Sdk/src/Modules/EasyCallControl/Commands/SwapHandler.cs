/*
 * Flips the call-state swap toggle through the shared command queue, which is only allowed when at
 * least two calls are ongoing.
 */
using System.Threading.Tasks;
using RennoRo.Sdk.Core;

namespace RennoRo.Sdk.Modules.EasyCallControl.Commands;

/// <summary>
///     Handler responsible for call swapping
/// </summary>
internal class SwapHandler
{
    private readonly ICallState callState;
    private readonly CommandQueue commandQueue;

    public SwapHandler(ICallState callState, CommandQueue commandQueue)
    {
        this.callState = callState;
        this.commandQueue = commandQueue;
    }

    public Task QueueSwapCalls()
    {
        return commandQueue.PushToQueue(SwapCalls);
    }

    private void SwapCalls()
    {
        // With 0 or 1 ongoing calls there is nothing to swap, so it throws instead of changing
        // state.
        if (callState.CurrentState.OngoingCalls < 2)
            throw new SdkUsageException(
                "No calls to swap between. There should be at least one current call and one call on hold.");

        // Only the toggle changes; call counts and other fields are carried over by the record
        // copy.
        callState.TransitionTo(s => s with
        {
            SwapToggle = s.ToggleSwap()
        });
    }
}
