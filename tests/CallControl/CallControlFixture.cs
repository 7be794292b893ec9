using System.Collections.Concurrent;
using System.Reactive.Linq;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.EasyCallControl;
using Tests.Sdk;

namespace Tests.CallControl;

/// <summary>
/// One SDK with the stand-in connector and three headsets: CC1 on Bluetooth LE with the connector's call-control channel,
/// CC2 on USB with HID telephony only, CC3 like CC2 but with its call lock held by another application. It collects the actions that the stand-in reports it received.
/// </summary>
public sealed class CallControlFixture : IDisposable
{
	private static readonly object[] Leds =
		new[] { 0x17, 0x18, 0x09, 0x21, 0x20 }.Select(usage => (object)new { usagePage = 0x08, usage, reportType = "output" })
			.Append(new { usagePage = 0x0B, usage = 0x9E, reportType = "output" }).ToArray();

	private readonly Dictionary<string, List<string>> presses = new() { ["CC1"] = [], ["CC2"] = [], ["CC3"] = [] };
	private readonly ConcurrentQueue<string> received = new();
	private readonly StandInDevices file;

	public CallControlFixture()
	{
		file = new StandInDevices(Devices());
		Api = StandInDevices.StartSdk();
		Api.InitialScanComplete.FirstAsync().Timeout(TimeSpan.FromSeconds(30)).Wait();
		Api.LogEvents.Select(e => e.Message ?? "").Where(m => m.StartsWith("received ")).Subscribe(m => received.Enqueue(m[9..]));
		Factory = new EasyCallControlFactory(Api);
	}

	public IApi Api { get; }
	public EasyCallControlFactory Factory { get; }

	public IDevice Device(string serial) => Api.CurrentDevices.Single(d => d.SerialNumber == serial);

	/// <summary>Presses buttons of a headset, through its devices file.</summary>
	public void Press(string serial, params string[] buttons)
	{
		presses[serial].AddRange(buttons);
		file.Write(Devices());
	}

	public void ClearReceived()
	{
		Thread.Sleep(100);
		received.Clear();
	}

	/// <summary>The first <paramref name="count"/> actions received since the last clear, once they are there.</summary>
	public async Task<string[]> Received(int count)
	{
		for (var wait = 0; received.Count < count && wait < 100; wait++) await Task.Delay(50);
		return received.Take(count).ToArray();
	}

	private object[] Devices() =>
	[
		new
		{
			id = "CC1", name = "Headset CC1", serialNumber = "CC1", vid = StandInDevices.Vid, pid = 0x0700, callControl = true,
			connection = "bluetooth-le", descriptor = Leds, presses = presses["CC1"]
		},
		new
		{
			id = "CC2", name = "Headset CC2", serialNumber = "CC2", vid = StandInDevices.Vid, pid = 0x0701, descriptor = Leds,
			presses = presses["CC2"]
		},
		new
		{
			id = "CC3", name = "Headset CC3", serialNumber = "CC3", vid = StandInDevices.Vid, pid = 0x0702, descriptor = Leds,
			presses = presses["CC3"], callLockHeld = true
		}
	];

	public void Dispose()
	{
		((IDisposable)Api).Dispose();
		file.Dispose();
	}
}
