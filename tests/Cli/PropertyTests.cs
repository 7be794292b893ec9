/*
 * Runs belroro's property commands against a devices file copy, checking get, set and call, the
 * failures that exit with 110, and a watch that prints each battery change and exits once the
 * device leaves the file.
 */
namespace Tests.Cli;

public class PropertyTests(Belroro belroro) : IClassFixture<Belroro>
{
	/// <summary>
	/// A new folder and devices copy per call, so no failure case depends on another's state.
	/// </summary>
	private (int Code, string Output, string Error) Run(string arguments)
	{
		var folder = belroro.NewFolder();
		return belroro.Run(arguments, folder, ("FENLARIO_DEVICES_FILE", Belroro.Devices(folder)));
	}

	[Fact]
	public void GetSetAndCallReachTheDevice()
	{
		var folder = belroro.NewFolder();
		var devices = ("FENLARIO_DEVICES_FILE", Belroro.Devices(folder));
		// The JSON format prints the value under "Value", which the set below then checks for
		// changing from 3 to 7.
		var get = belroro.Run("property get --pid 8298 --name ringerVolume --format json", folder, devices);
		Assert.Equal(0, get.Code);
		Assert.Contains("\"Value\": 3", get.Output);

		var set = belroro.Run("property set --pid 8298 --name ringerVolume --value 7", folder, devices);
		Assert.Equal((0, "Set ringerVolume on device '8298'\n"), (set.Code, set.Output));
		Assert.Contains("\"Value\": 7", belroro.Run("property get --pid 8298 --name ringerVolume --format json", folder, devices).Output);

		// Only the exit code is checked, so the call is shown to reach the device without any
		// visible change.
		Assert.Equal(0, belroro.Run("property call --pid 8298 --name factoryDefault", folder, devices).Code);
	}

	[Theory]
	[InlineData("get --pid 8298 --name volume", "Property get failed - Unknown property 'volume'")]
	[InlineData("get --pid 1234 --name ringerVolume", "Property get failed - Device '1234' not found")]
	[InlineData("set --pid 8298 --name ringerVolume --value {\"mode\":\"x\"}", "Property set failed - The provided property value is invalid")]
	[InlineData("watch --pid 8298 --name ringerVolume", "Failed to watch property event 'ringerVolume'")]
	[InlineData("watch --pid 8298 --name volume", "Property watch failed - Unknown property 'volume'")]
	public void FailuresEndWith110(string arguments, string message)
	{
		// Every listed failure, including a watch of the not-watchable ringerVolume, exits with
		// 110 and starts standard error with its message.
		var (code, _, error) = Run("property " + arguments);

		Assert.Equal(110, code);
		Assert.StartsWith(message, error);
	}

	[Fact]
	public void WatchPrintsChangedValuesAndEndsWhenTheDeviceIsRemoved()
	{
		var folder = belroro.NewFolder();
		var file = Belroro.Devices(folder);
		using var watch = new Belroro.Running(belroro.Start("property watch --pid 8298 --name headsetBattery", folder, ("FENLARIO_DEVICES_FILE", file)));
		// The value must not change before this message appears, or the watch could miss it.
		watch.WaitFor("Start watching property event 'headsetBattery' for PID 8298");

		// Replace only matches the exact spacing of the stubs file; any other spacing changes
		// nothing and the wait below times out. The .tmp move keeps the watcher from reading a
		// partial file.
		File.WriteAllText(file + ".tmp", File.ReadAllText(file).Replace("\"08 12 02\": \"50\"", "\"08 12 02\": \"40\""));
		File.Move(file + ".tmp", file, true);
		watch.WaitFor("8298        headsetBattery  64");
		// Removing PID 8298 from the file disconnects the watched device, which ends the watch
		// with exit code 120.
		Belroro.WriteDevices(file, device => (int)device["pid"]! != 8298);

		watch.WaitFor("The watched device 8298 has been disconnected.");
		Assert.Equal(120, watch.ExitCode);
	}
}
