using RennoRo.Sdk.Core.Types;
using System;
using System.Reactive;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Modules.CallControl;

/// <summary>
/// Low-level call control on one connection. TakeCallLock should come before any other command.
/// </summary>
public interface ICallControl
{
    IConnection Connection { get; }
    /// <summary>
    /// Signals raised by the device, as ICallControlSignal values.
    /// </summary>
    IObservable<Signals.ICallControlSignal> DeviceSignals { get; }
    /// <summary>
    /// Emits when the connection drops. The void commands below return nothing to say whether they
    /// reached the device.
    /// </summary>
    IObservable<Unit> OnDisconnect { get; }

    /// <summary>
    /// Takes a call lock for the device. This should be the first thing any application using call control does.
    /// </summary>
    Task<bool> TakeCallLock();

    /// <summary>
    /// Releases the call lock for the device.
    /// </summary>
    Task ReleaseCallLock();

    /// <summary>
    /// Offhooks or onhooks the underlying call control connection
    /// </summary>
    void OffHook(bool isOffHook);

    /// <summary>
    /// Rings or stops ringing the underlying call control connection
    /// </summary>
    void Ring(bool shouldRing);

    /// <summary>
    /// Mutes or unmutes the underlying call control connection
    /// </summary>
    void Mute(bool shouldMute);

    /// <summary>
    /// Puts the device on hold or releases the hold.
    /// </summary>
    void Hold(bool shouldHold);
}
