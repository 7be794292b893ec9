/*
 * The single-call variant shows whether a call is active, and it accepts an incoming call without
 * any behavior choice.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Modules.EasyCallControl.Types;

/// <summary>
/// Easy Call Control.
/// </summary>
public interface ISingleCallControl : IEasyCallControlBase
{
    IObservable<bool> CallActive { get; }

    Task AcceptIncomingCall();
}
