/*
 * Runs the SDK end to end against a device connector that takes its devices from a JSON file
 * written by StandInDevices. SdkFixture starts one SDK for the class, waits for the initial scan
 * and keeps the device list from that moment. Tests then rewrite the file and await DeviceAdded or
 * DeviceRemoved, each bounded by Patience. Each test that changes the file writes
 * SdkFixture.Devices back afterwards, so the next test starts from the same list. The tests that
 * need a fresh SDK or a missing connector start their own. The "DeviceConnector" collection stops
 * these tests running in parallel, since they share one environment variable.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceModeling;
using static Tests.Sdk.StandInDevices;

namespace Tests.Sdk;

/// <summary>One SDK with the stand-in connector, shared by the tests of the devices it holds.</summary>
public sealed class SdkFixture : IDisposable
{
	/// <summary>
	/// Six entries yield seven devices, because DG1 carries the child CH1. The order matters: a
	/// test replaces index 5, the DG2 entry.
	/// </summary>
	internal static readonly object[] Devices =
	[
		GnpDevice("T1", "HS1", 0x0100, type: "0002", firmware: "1.2.3"),
		HidDevice("T2", "SP1", 0x0200),
		// A headset at the base address has no IDENT.PRIM_HS_TYPE: its variant falls back to IDENT.TYPE.
		GnpDevice("T3", "BS1", 0x0300, type: "0502", firmware: "4.5", address: 1),
		// GNP advertised, but no address answers: the device stays, without GNP.
		HidDevice("T4", "NG1", 0x0400, gnp: true),
		GnpDevice("T5", "DG1", 0x0500, type: "0003", firmware: "2.0.0", address: 1, child: Child("CH1", 0x0501, "3.1.4")),
		GnpDevice("T6", "DG2", 0x0600, type: "0003", firmware: "2.0.0", address: 1),
	];

	/// <summary>
	/// The file must exist and the variable must be set before StartSdk, so the connector reads
	/// this list. Wait blocks for up to 30 s and throws if the scan never completes.
	/// </summary>
	public SdkFixture()
	{
		File = new StandInDevices(Devices);
		Api = StartSdk();
		Api.InitialScanComplete.FirstAsync().Timeout(TimeSpan.FromSeconds(30)).Wait();
		// The list is kept at scan completion, so later file changes by other tests do not alter
		// what the start-up test sees.
		DevicesAtScanComplete = Api.CurrentDevices;
	}

	public List<IDevice> DevicesAtScanComplete { get; }

	internal StandInDevices File { get; }
	public IApi Api { get; }

	/// <summary>
	/// The SDK is disposed before the file is deleted and the variable restored.
	/// </summary>
	public void Dispose()
	{
		((IDisposable)Api).Dispose();
		File.Dispose();
	}
}

[Collection("DeviceConnector")]
public class SdkCoreTests(SdkFixture sdk) : IClassFixture<SdkFixture>
{
	/// <summary>
	/// Every awaited event is bounded by this, so a missing event fails the test instead of hanging
	/// it.
	/// </summary>
	private static readonly TimeSpan Patience = TimeSpan.FromSeconds(10);

	/// <summary>
	/// Single throws when the serial is absent or appears more than once.
	/// </summary>
	private IDevice Device(string serial) => sdk.Api.CurrentDevices.Single(d => d.SerialNumber == serial);

	[Fact]
	public void DevicesAttachedAtStartAreListedWithNameSerialAndPid()
	{
		var devices = sdk.DevicesAtScanComplete;

		// The list holds six file entries plus CH1, and it includes NG1 even though no address
		// answers its GNP reads.
		Assert.Equal(["BS1", "CH1", "DG1", "DG2", "HS1", "NG1", "SP1"], devices.Select(d => d.SerialNumber).Order());
		// GnpDevice names every device "Device " plus its serial.
		Assert.Equal(("Device HS1", 0x0100, StandInDevices.Vid), (Device("HS1").Name, Device("HS1").ProductId, Device("HS1").VendorId));
		Assert.Equal(("Device SP1", 0x0200), (Device("SP1").Name, Device("SP1").ProductId));
	}

	[Fact]
	public async Task ConnectorVersionAndErrorOutputReachTheCaller()
	{
		Assert.Equal("1.0.0", (await sdk.Api.GetDeviceConnectorVersion()).ToString());
		Assert.Equal(typeof(IApi).Assembly.GetName().Version!.ToString(3), sdk.Api.GetSdkVersion().ToString());
		// The stand-in names on its error output the actions it does not handle, such as use-gnp.
		var logged = await sdk.Api.LogEvents.FirstAsync(e => e.Message?.Contains("use-gnp") == true).Timeout(Patience);
		Assert.Equal(StackLayer.NativeConsole, logged.Layer);
	}

	[Fact]
	public async Task DeviceAddedToAndRemovedFromTheFileIsAddedAndRemoved()
	{
		// The wait is subscribed before the file changes, so the event cannot arrive before the
		// test listens.
		var added = sdk.Api.DeviceAdded.FirstAsync(d => d.SerialNumber == "NEW").Timeout(Patience).ToTask();
		sdk.File.Write([.. SdkFixture.Devices, HidDevice("T9", "NEW", 0x0900)]);
		Assert.Equal(0x0900, (await added).ProductId);
		Assert.Contains(sdk.Api.CurrentDevices, d => d.SerialNumber == "NEW");

		// FirstAsync takes any removal; writing the original list back leaves only NEW to remove.
		var removed = sdk.Api.DeviceRemoved.FirstAsync().Timeout(Patience).ToTask();
		sdk.File.Write(SdkFixture.Devices);
		Assert.Equal("NEW", (await removed).SerialNumber);
		Assert.DoesNotContain(sdk.Api.CurrentDevices, d => d.SerialNumber == "NEW");
	}

	[Fact]
	public async Task ModelParametersAreTheVariantAndFirmwareThatTheDeviceHolds()
	{
		var provider = new DeviceModelParametersProvider();

		var headset = Assert.IsType<GnpDeviceModelParameters>(await provider.GetDeviceModelParameters(Device("HS1")));
		Assert.Equal(("0002", new Version(1, 2, 3)), (headset.Variant.HexForm, headset.FirmwareVersion));

		var atBase = Assert.IsType<GnpDeviceModelParameters>(await provider.GetDeviceModelParameters(Device("BS1")));
		// The firmware text "4.5" gives a two-part Version, 4.5, not 4.5.0.
		Assert.Equal(("0502", new Version(4, 5)), (atBase.Variant.HexForm, atBase.FirmwareVersion));

		Assert.IsNotType<GnpDeviceModelParameters>(await provider.GetDeviceModelParameters(Device("SP1")));
		Assert.IsNotType<GnpDeviceModelParameters>(await provider.GetDeviceModelParameters(Device("NG1")));
	}

	[Fact]
	public async Task HeadsetBehindADongleIsItsOwnDeviceReadThroughTheDongle()
	{
		// CH1 is listed as a device of its own, named and numbered from its Child entry.
		var headset = Device("CH1");
		Assert.Equal(("Headset CH1", 0x0501, DeviceType.Headset), (headset.Name, headset.ProductId, headset.Type));
		Assert.Equal(DeviceType.Dongle, Device("DG1").Type);

		var parameters = Assert.IsType<GnpDeviceModelParameters>(await new DeviceModelParametersProvider().GetDeviceModelParameters(headset));
		Assert.Equal(new Version(3, 1, 4), parameters.FirmwareVersion);

		// The dongle without a headset is one device.
		Assert.DoesNotContain(sdk.Api.CurrentDevices, d => d.CurrentConnections.Any(c => c.ParentConnection?.Device?.SerialNumber == "DG2"));
		Assert.Contains(sdk.Api.CurrentDevices, d => d.CurrentConnections.Any(c => c.ParentConnection?.Device?.SerialNumber == "DG1"));
	}

	[Fact]
	public async Task HeadsetConnectingToADongleLaterIsAddedAndLeavingIsRemoved()
	{
		// Index 5 is the DG2 entry; it is rewritten with the same values plus the child CH2,
		// passing type, firmware and address in order.
		var withChild = SdkFixture.Devices.Select((d, i) => i == 5 ? GnpDevice("T6", "DG2", 0x0600, "0003", "2.0.0", 1, Child("CH2", 0x0601, "1.0")) : d);
		var added = sdk.Api.DeviceAdded.FirstAsync(d => d.SerialNumber == "CH2").Timeout(Patience).ToTask();
		sdk.File.Write(withChild.ToArray());
		Assert.Equal(0x0601, (await added).ProductId);

		var removed = sdk.Api.DeviceRemoved.FirstAsync().Timeout(Patience).ToTask();
		sdk.File.Write(SdkFixture.Devices);
		Assert.Equal("CH2", (await removed).SerialNumber);
	}

	[Fact]
	public async Task ConnectorExitingRaisesFatalError()
	{
		// This file's constructor points the variable at itself, so the SDK started next reads
		// this file; disposing it sets the variable back to the fixture's file.
		using var file = new StandInDevices(HidDevice("T1", "X1", 1));
		using var api = (IDisposable)StartSdk();
		// TrySetResult keeps a second FatalError from throwing.
		var fatalError = new TaskCompletionSource();
		((IApi)api).FatalError += (_, _) => fatalError.TrySetResult();

		// An empty device list goes into the file with exit code 3, and FatalError must follow
		// within Patience.
		file.Write([], exitCode: 3);

		await fatalError.Task.WaitAsync(Patience);
	}

	[Fact]
	public void MissingConnectorFailsInitWithInitException()
	{
		var config = new Config();
		// No connector exists at this path, so InitSdk must throw InitException.
		config.DeviceDiscovery.DeviceConnectorPath = "/nonexistent/fenlario-device-connector";

		Assert.Throws<InitException>(() => Init.InitSdk(config));
	}
}
