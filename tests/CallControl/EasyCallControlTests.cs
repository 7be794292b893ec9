using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using RennoRo.Sdk.Modules.EasyCallControl;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace Tests.CallControl;

/// <summary>EasyCallControl on a headset with the connector's call-control channel (CC1).</summary>
[Collection("DeviceConnector")]
public class EasyCallControlTests(CallControlFixture sdk) : IClassFixture<CallControlFixture>
{
	private static readonly TimeSpan Patience = TimeSpan.FromSeconds(10);

	private static string Name(string action) => action.Split(' ')[0];
	private static string CallId(string action) => action.Split(' ')[1];

	[Fact]
	public async Task SingleCallStartsMutesAndEnds()
	{
		var call = await sdk.Factory.CreateSingleCallControl(sdk.Device("CC1"));
		sdk.ClearReceived();

		await call.StartCall();
		Assert.True(await call.CallActive.FirstAsync());
		await call.Mute();
		Assert.Equal(MuteState.Muted, await call.MuteState.FirstAsync());
		await call.EndCall();
		Assert.False(await call.CallActive.FirstAsync());
		Assert.Equal(MuteState.NoOngoingCalls, await call.MuteState.FirstAsync());

		var received = await sdk.Received(4);
		Assert.Equal(["start-call", "unmute", "mute", "end-call"], received.Select(Name));
		Assert.Equal(CallId(received[0]), CallId(received[3]));
		await call.Teardown();
	}

	[Fact]
	public async Task IncomingCallAcceptedByTheAppBecomesTheActiveCall()
	{
		var call = await sdk.Factory.CreateSingleCallControl(sdk.Device("CC1"));
		sdk.ClearReceived();

		var ring = call.SignalIncomingCall();
		Assert.True(await call.RingState.FirstAsync());
		await call.AcceptIncomingCall();

		Assert.True(await ring.WaitAsync(Patience));
		Assert.True(await call.CallActive.FirstAsync());
		Assert.False(await call.RingState.FirstAsync());
		Assert.Equal(["signal-incoming-call", "accept-incoming-call"], (await sdk.Received(2)).Select(Name));
		await call.EndCall();
		await call.Teardown();
	}

	[Theory]
	[InlineData("accept", 25000, true)]
	[InlineData("reject", 25000, false)]
	[InlineData(null, 300, false)]
	public async Task IncomingCallIsAnsweredOnTheDeviceOrTimesOut(string? button, int ringTimeout, bool accepted)
	{
		var call = await sdk.Factory.CreateSingleCallControl(sdk.Device("CC1"));

		var ring = call.SignalIncomingCall(ringTimeout);
		Assert.True(await call.RingState.FirstAsync());
		if (button is not null) sdk.Press("CC1", button);

		Assert.Equal(accepted, await ring.WaitAsync(Patience));
		Assert.Equal(accepted, await call.CallActive.FirstAsync());
		if (accepted) await call.EndCall();
		await call.Teardown();
	}

	[Fact]
	public async Task CallStateErrorsAreRefused()
	{
		var call = await sdk.Factory.CreateSingleCallControl(sdk.Device("CC1"));

		await Assert.ThrowsAsync<CallControlError>(call.Mute);
		var ring = call.SignalIncomingCall();
		await Assert.ThrowsAsync<CallControlError>(call.EndCall);
		await call.RejectIncomingCall();
		Assert.False(await ring.WaitAsync(Patience));
		await call.Teardown();
	}

	[Fact]
	public async Task SecondCallHoldsTheFirstAndEndAllEndsBoth()
	{
		var calls = await sdk.Factory.CreateMultiCallControl(sdk.Device("CC1"));
		sdk.ClearReceived();

		await calls.StartCall();
		await calls.Mute();
		await calls.StartCall();
		Assert.Equal((2, MuteState.Unmuted), (await calls.OngoingCalls.FirstAsync(), await calls.MuteState.FirstAsync()));
		var received = await sdk.Received(6);
		Assert.Equal(["start-call", "unmute", "mute", "hold", "start-call", "unmute"], received.Select(Name));
		Assert.Equal(CallId(received[0]), CallId(received[3]));

		await calls.Hold();
		Assert.Equal(HoldState.OnHold, await calls.HoldState.FirstAsync());
		await calls.Resume();
		Assert.Equal(HoldState.NotOnHold, await calls.HoldState.FirstAsync());
		await calls.EndCall();
		Assert.Equal((1, HoldState.OnHold), (await calls.OngoingCalls.FirstAsync(), await calls.HoldState.FirstAsync()));

		await calls.EndAll();
		Assert.Equal(0, await calls.OngoingCalls.FirstAsync());
		Assert.Equal(["hold", "resume", "end-call", "end-call"], (await sdk.Received(10)).Skip(6).Select(Name));
		await calls.Teardown();
	}

	[Fact]
	public async Task AcceptWithHoldCurrentHoldsTheActiveCall()
	{
		var calls = await sdk.Factory.CreateMultiCallControl(sdk.Device("CC1"));
		await calls.StartCall();
		sdk.ClearReceived();

		var ring = calls.SignalIncomingCall();
		Assert.True(await calls.RingState.FirstAsync());
		await calls.AcceptIncomingCall(AcceptIncomingCallBehavior.HoldCurrent);

		Assert.True(await ring.WaitAsync(Patience));
		Assert.Equal(2, await calls.OngoingCalls.FirstAsync());
		Assert.Equal(["signal-incoming-call", "hold", "accept-incoming-call"], (await sdk.Received(3)).Select(Name));
		await calls.EndAll();
		await calls.Teardown();
	}

	[Fact]
	public async Task SwapOnTheDeviceRaisesSwapRequest()
	{
		var calls = await sdk.Factory.CreateMultiCallControl(sdk.Device("CC1"));
		await calls.StartCall();
		await calls.StartCall();
		var swap = calls.SwapRequest.FirstAsync().ToTask();
		sdk.ClearReceived();

		sdk.Press("CC1", "hold", "resume");

		await swap.WaitAsync(Patience);
		Assert.Equal(["hold", "resume"], (await sdk.Received(2)).Select(Name));
		await calls.EndAll();
		await calls.Teardown();
	}
}
