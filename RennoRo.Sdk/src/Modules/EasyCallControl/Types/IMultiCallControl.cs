using System;
using System.Reactive;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Modules.EasyCallControl.Types;

/// <summary>
/// Easy Call Control.
/// </summary>
public interface IMultiCallControl : IEasyCallControlBase
{
    /// <summary>
    /// A count of calls, where ISingleCallControl exposes only the bool CallActive.
    /// </summary>
    IObservable<int> OngoingCalls { get; }
    IObservable<HoldState> HoldState { get; }

    /// <summary>
    /// Accepts the incoming call.
    /// Controls which behavior is expected from the device in case another call is currently active.
    /// The default behavior is EndCurrent.
    /// </summary>
    /// <param name="behavior">Define what to happen if there is another already existing call.</param>
    Task AcceptIncomingCall(
        AcceptIncomingCallBehavior behavior = AcceptIncomingCallBehavior.EndCurrent);

    /// <summary>
    /// Hold, Resume and EndAll take no call id.
    /// </summary>
    Task Hold();

    Task Resume();

    Task EndAll();

    /// <summary>
    /// Raises when device requests call toggle / swap.
    /// </summary>
    IObservable<Unit> SwapRequest { get; }
}
