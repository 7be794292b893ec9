/*
 * Drives call control on the CC2 device of a shared CallControlFixture and compares the commands
 * that sdk.Received returns with the expected sequence. Low-level commands need the call lock to
 * be taken first. The single-call and multi-call controls from sdk.Factory take and release the
 * lock around a call themselves, as the request-call-lock and release-call-lock entries show. Each
 * test calls ClearReceived after setup, so the comparison starts after it. xUnit does not run
 * tests of the DeviceConnector collection in parallel with each other.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Modules.CallControl;
using RennoRo.Sdk.Modules.CallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace Tests.CallControl;

/// <summary>Call control over HID, on a USB headset without the connector's call-control channel (CC2).</summary>
[Collection("DeviceConnector")]
public class HidCallControlTests(CallControlFixture sdk) : IClassFixture<CallControlFixture>
{
	/// <summary>
	/// Upper bound on every wait for a signal, a ring state or a ring task, so that a missing event
	/// fails the test instead of hanging it.
	/// </summary>
	private static readonly TimeSpan Patience = TimeSpan.FromSeconds(10);
	/// <summary>
	/// Expected command prefixes; each assertion appends the value sent, " 1" for on and " 0" for
	/// off.
	/// </summary>
	private const string OffHook = "hid-output 08 17", Ring = "hid-output 08 18", Ringer = "hid-output 0B 9E", MicMute = "hid-output 08 21";

	[Fact]
	public async Task CommandsNeedTheCallLockAndReachTheDeviceAsHidOutputs()
	{
		var factory = new CallControlFactory(sdk.Api);
		Assert.True(factory.SupportsCallControl(sdk.Device("CC2")));
		var callControl = await factory.CreateCallControl(sdk.Device("CC2"));
		// Drops what creating the call control sent, so the seven entries compared below are only
		// this test's own commands.
		sdk.ClearReceived();

		// Without the call lock a command is refused with SdkUsageException and nothing is sent,
		// which is why the list below starts with request-call-lock.
		Assert.Throws<SdkUsageException>(() => callControl.OffHook(true));
		Assert.True(await callControl.TakeCallLock());
		callControl.OffHook(true);
		// Ring(true) sends two outputs, Ringer first and then Ring, so the five calls here yield
		// six command entries.
		callControl.Ring(true);
		callControl.Mute(true);
		callControl.Hold(true);
		await callControl.ReleaseCallLock();

		Assert.Equal(
			["request-call-lock", OffHook + " 1", Ringer + " 1", Ring + " 1", MicMute + " 1", "hid-output 08 20 1", "release-call-lock"],
			await sdk.Received(7));
	}

	[Fact]
	public async Task ButtonPressArrivesAsDeviceSignal()
	{
		var callControl = await new CallControlFactory(sdk.Api).CreateCallControl(sdk.Device("CC2"));
		// FirstAsync().ToTask() subscribes at once, before the press, so the signal caused by the
		// press cannot be missed.
		var signal = callControl.DeviceSignals.FirstAsync().ToTask();

		sdk.Press("CC2", "mute");

		// WaitAsync bounds the first wait; the second await of the same completed task returns the
		// same signal without waiting again.
		Assert.Equal((SignalType.PhoneMute, true), ((await signal.WaitAsync(Patience)).Type, (await signal).Value));
	}

	[Fact]
	public async Task SingleCallStartsMutesAndEnds()
	{
		var call = await sdk.Factory.CreateSingleCallControl(sdk.Device("CC2"));
		sdk.ClearReceived();

		await call.StartCall();
		await call.Mute();
		Assert.Equal(MuteState.Muted, await call.MuteState.FirstAsync());
		await call.EndCall();
		Assert.False(await call.CallActive.FirstAsync());

		// The single call sends no ring. The lock is requested at StartCall and released only
		// after the off-hook 0 that EndCall sends.
		Assert.Equal(["request-call-lock", OffHook + " 1", MicMute + " 1", OffHook + " 0", "release-call-lock"], await sdk.Received(5));
		await call.Teardown();
	}

	[Fact]
	public async Task MultiCallStartsTwoCallsMutesAndEndsAll()
	{
		var calls = await sdk.Factory.CreateMultiCallControl(sdk.Device("CC2"));
		sdk.ClearReceived();

		await calls.StartCall();
		// Each started call sends its own off-hook 1. EndAll then sends a single off-hook 0 before
		// releasing the lock, as the list at the end shows.
		await calls.StartCall();
		await calls.Mute();
		Assert.Equal(2, await calls.OngoingCalls.FirstAsync());
		await calls.EndAll();

		Assert.Equal(0, await calls.OngoingCalls.FirstAsync());
		Assert.Equal(["request-call-lock", OffHook + " 1", OffHook + " 1", MicMute + " 1", OffHook + " 0", "release-call-lock"],
			await sdk.Received(6));
		await calls.Teardown();
	}

	[Fact]
	public async Task IncomingCallIsAcceptedWithTheHookSwitch()
	{
		var call = await sdk.Factory.CreateSingleCallControl(sdk.Device("CC2"));
		sdk.ClearReceived();

		// The task is kept rather than awaited: it completes only once the call is accepted or
		// times out.
		var ring = call.SignalIncomingCall();
		// Pressing accept before the ring state turns true could land before the device rings, so
		// the press waits for it.
		await call.RingState.FirstAsync(ringing => ringing).ToTask().WaitAsync(Patience);
		sdk.Press("CC2", "accept");

		Assert.True(await ring.WaitAsync(Patience));
		await call.EndCall();
		// Gives the end of the call time to reach CallActive before it is read.
		await Task.Delay(1500);
		Assert.False(await call.CallActive.FirstAsync());
		// Accepting first switches the ringer and the ring off, in the same order they were
		// switched on, and only then goes off hook.
		Assert.Equal(["request-call-lock", Ringer + " 1", Ring + " 1", Ringer + " 0", Ring + " 0", OffHook + " 1", OffHook + " 0", "release-call-lock"],
			await sdk.Received(8));
		await call.Teardown();
	}

	[Fact]
	public async Task RingFailsWhenAnotherApplicationHoldsTheCallLock()
	{
		var call = await sdk.Factory.CreateSingleCallControl(sdk.Device("CC3"));

		// The call lock cannot be taken on CC3, so the ring task fails with SdkUsageException
		// instead of returning false.
		await Assert.ThrowsAsync<SdkUsageException>(() => call.SignalIncomingCall().WaitAsync(Patience));
		await call.Teardown();
	}

	[Fact]
	public async Task UnansweredRingTimesOutAndReleasesTheLock()
	{
		var call = await sdk.Factory.CreateSingleCallControl(sdk.Device("CC2"));
		sdk.ClearReceived();

		// With a timeout argument of 300 and no press, the ring task completes with false instead
		// of waiting for an answer.
		Assert.False(await call.SignalIncomingCall(300).WaitAsync(Patience));

		Assert.False(await call.RingState.FirstAsync());
		// A timed-out ring clears the ringer and the ring and releases the lock, as an accepted
		// ring does, but never goes off hook.
		Assert.Equal(["request-call-lock", Ringer + " 1", Ring + " 1", Ringer + " 0", Ring + " 0", "release-call-lock"], await sdk.Received(6));
		await call.Teardown();
	}
}
