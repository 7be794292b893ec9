/*
 * Drives call-control outputs on one device connection's HID channel and manages that connection's
 * call lock. Every public action first throws once the connection has reported a disconnect, and
 * then checks the lock state. The hold, mute, off-hook and ring methods also check that the
 * channel declares the matching output usage before writing a one-byte value: 1 for on, 0 for off.
 * The lock state is mirrored from the call lock's LockHeld stream into a local BehaviorSubject, so
 * the checks can read the latest value synchronously. The same subject is passed to the
 * incoming-signal setup.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using static System.Reactive.Linq.Observable;
using RennoRo.Sdk.Comm;
using RennoRo.Sdk.Comm.Hid;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.CallControl.CallLock;
using RennoRo.Sdk.Modules.CallControl.Signals;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Modules.CallControl;

internal class CallControl : ICallControl
{
    /// <summary>
    /// Starts false, so every lock-guarded method throws until the call lock first reports that it
    /// is held.
    /// </summary>
    private readonly BehaviorSubject<bool> lockHeld = new(false);
    private readonly IDevice device;
    private readonly IHidIOChannel hidChannel;
    private readonly ILogger logger;
    private readonly IDeviceCallLock callLock;

    /// <summary>
    /// Latched by the first OnDisconnect emission and never cleared; after that, every public
    /// action throws SdkUsageException.
    /// </summary>
    private bool hasDisconnected;

    public CallControl(IDevice device, IConnection connection, IHidIOChannel hidChannel,
        IDeviceCallLock callLock, IObservable<bool> isSoftPhoneInFocus, ILogger logger)
    {
        this.logger = logger;
        this.callLock = callLock;
        // The subject acts as the observer here, so each LockHeld value becomes the latest value
        // that the Check methods read.
        this.callLock.LockHeld.Subscribe(lockHeld);
        this.device = device;
        Connection = connection;
        this.hidChannel = hidChannel;

        // Incoming device signals are decoded from the same HID channel and are given the mirrored
        // lock state and the softphone focus stream.
        var callControlSignals = new CallControlIncomingSignals(hidChannel, isSoftPhoneInFocus, lockHeld, this.logger);
        DeviceSignals = callControlSignals.Setup();
        OnDisconnect = connection.OnDisconnect;
        // Take(1) is used because only the first disconnect matters for the latch.
        OnDisconnect.Take(1).Subscribe(_ => hasDisconnected = true);
    }

    public IObservable<ICallControlSignal> DeviceSignals { get; }

    public IObservable<Unit> OnDisconnect { get; }

    public IConnection Connection { get; }

    public void Hold(bool shouldHold)
    {
        CheckHasDisconnected();

        CheckCallLockHeld("The hold state can only be modified when the call lock is held.");

        // Hold is only attempted when the channel declares the Hold LED as an output usage;
        // otherwise FeatureNotSupportedException names the device.
        if (!hidChannel.ContainsUsage(Usage.GnLed.Hold, ReportType.Output))
            throw new FeatureNotSupportedException("Device " + device.Name + " does not support any hold functionality.");

        hidChannel.Output(Usage.GnLed.Hold, BoolToArray(shouldHold));
    }

    public void Mute(bool shouldMute)
    {
        CheckHasDisconnected();

        CheckCallLockHeld("The mute state can only be modified when the call lock is held.");

        // MicMute takes precedence over Mute when a device declares both.
        var muteUsage = GetMuteUsage(hidChannel);

        if (muteUsage == null) throw new FeatureNotSupportedException("Device " + device.Name + " does not support any mute functionality.");

        hidChannel.Output(muteUsage, BoolToArray(shouldMute));
    }

    /// <summary>
    /// Returns MicMute if it is declared as an output, otherwise Mute, otherwise null; for example,
    /// a device declaring only Mute gets Mute.
    /// </summary>
    private static Usage? GetMuteUsage(IHidIOChannel channel)
    {
        return channel.ContainsUsage(Usage.GnLed.MicMute, ReportType.Output)
            ? Usage.GnLed.MicMute
            : (channel.ContainsUsage(Usage.GnLed.Mute, ReportType.Output) ? Usage.GnLed.Mute : null);
    }

    public void OffHook(bool isOffHook)
    {
        CheckHasDisconnected();

        CheckCallLockHeld("Calls can only be started and stopped when the call lock is held.");

        if (!hidChannel.ContainsUsage(Usage.GnLed.OffHook, ReportType.Output))
            throw new FeatureNotSupportedException("Device " + device.Name + " does not support any offHook functionality.");

        hidChannel.Output(Usage.GnLed.OffHook, BoolToArray(isOffHook));
    }

    public void Ring(bool shouldRing)
    {
        CheckHasDisconnected();

        CheckCallLockHeld("The ringer state can only be modified when the call lock is held.");

        // Both ring descriptors are looked up because a device may expose the LED ring, the
        // telephony ringer, or both.
        var hidLedDescriptor = hidChannel.FindDescriptor(Usage.GnLed.Ring, ReportType.Output);
        var hidTelephonyDescriptor = hidChannel.FindDescriptor(Usage.GnTelephony.Ringer, ReportType.Output);

        // The exception is thrown only when neither descriptor exists; one of them is enough.
        if (hidLedDescriptor is null && hidTelephonyDescriptor is null)
            throw new FeatureNotSupportedException("Device " + device.Name + " does not support any ring functionality.");

        // When both exist, the telephony ringer is written first and then the LED, each with the
        // same value.
        if (hidTelephonyDescriptor is not null)
            hidChannel.Output(hidTelephonyDescriptor.ItemUsage, BoolToArray(shouldRing));

        if (hidLedDescriptor is not null)
            hidChannel.Output(hidLedDescriptor.ItemUsage, BoolToArray(shouldRing));
    }

    public Task ReleaseCallLock()
    {
        CheckHasDisconnected();

        // Releasing requires the lock to be held, so a second release throws here instead of
        // reaching the call lock.
        CheckCallLockHeld("Trying to release the call lock, but it is not held!");
        return callLock.ReleaseCallLock();
    }

    public async Task<bool> TakeCallLock()
    {
        CheckHasDisconnected();

        // Taking requires the lock not to be held, so a duplicate take throws instead of retrying.
        CheckCallLockNotHeld("Trying to take the call lock, but it is already held!");

        // The boolean from TryTakeCallLock is passed through unchanged.
        return await callLock.TryTakeCallLock();
    }

    private void CheckHasDisconnected()
    {
        if (hasDisconnected) throw new SdkUsageException("CallControl cannot be performed as the connection has disconnected.");
    }

    private void CheckCallLockNotHeld(string error)
    {
        if (lockHeld.Value) throw new SdkUsageException(error);
    }

    private void CheckCallLockHeld(string error)
    {
        if (!lockHeld.Value) throw new SdkUsageException(error);
    }

    private static byte[] BoolToArray(bool state)
    {
        // The output report value is a single byte: true gives {1}, false gives {0}.
        return new[] {state ? (byte)1 : (byte)0};
    }
}
