/*
 * Runs belroro's device commands against copies of the devices file, checking the list and list
 * --all tables, the added and removed events of device watch, and that enabling diagnostics makes
 * the SDK write its log file in the given folder.
 */
namespace Tests.Cli;

public class DeviceTests(Belroro belroro) : IClassFixture<Belroro>
{
	[Fact]
	public void ListShowsVariantAndFirmwareAndAllShowsTheOthers()
	{
		var folder = belroro.NewFolder();
		var devices = ("FENLARIO_DEVICES_FILE", (string?)Belroro.Devices(folder));

		var (code, output, _) = belroro.Run("device list", folder, devices);
		Assert.Equal(0, code);
		Assert.Contains("2830       8298        0002     2.0.0             HS0001         Stand-in headset", output);
		// The plain list leaves out PID 8299, while --all includes the speakerphone.
		Assert.DoesNotContain("8299", output);

		Assert.Contains("Stand-in speakerphone", belroro.Run("device list --all", folder, devices).Output);
	}

	[Fact]
	public void WatchPrintsAddedAndRemovedDevices()
	{
		var folder = belroro.NewFolder();
		var file = Belroro.Devices(folder);
		// The watch starts without PID 8298, so writing the full file next produces a deviceAdded
		// event.
		Belroro.WriteDevices(file, device => (int)device["pid"]! != 8298);
		using var watch = new Belroro.Running(belroro.Start("device watch --names deviceAdded,deviceRemoved", folder, ("FENLARIO_DEVICES_FILE", file)));
		// The file must not change before the watch has started, or the addition could be missed.
		watch.WaitFor("Start watching device removed events");

		Belroro.WriteDevices(file, _ => true);
		watch.WaitFor("Device Event 'deviceAdded' triggered:");
		Belroro.WriteDevices(file, device => (int)device["pid"]! != 8298);

		var output = watch.WaitFor("Device Event 'deviceRemoved' triggered:");
		// Only the text after the removed event is checked, so the earlier added event cannot
		// satisfy the assertion.
		Assert.Contains("2830       8298        HS0001         Stand-in headset", output.Split("deviceRemoved' triggered:")[1]);
	}

	[Fact]
	public void DiagnosticsWriteTheSdkLog()
	{
		var folder = belroro.NewFolder();

		var (code, _, _) = belroro.Run("device list", folder, ("FENLARIO_DEVICES_FILE", Belroro.Devices(folder)), ("Settings__DiagnosticsEnabled", "true"), ("Settings__LogFileFolder", folder));

		Assert.Equal(0, code);
		Assert.NotEmpty(File.ReadAllText(Path.Combine(folder, "sdk4.txt")));
	}
}
