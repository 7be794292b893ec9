/*
 * Runs belroro's firmware commands against the files the WebServer serves and against a devices
 * file copy. It covers listing releases and downloading with and without a checksum match, and an
 * update that is applied once and then found up to date. It also covers a check-only run that
 * leaves the device untouched, and refused updates whose exit code and standard-error message
 * depend on the argument at fault.
 */
namespace Tests.Cli;

public class FirmwareTests(Belroro belroro) : IClassFixture<Belroro>
{
	/// A folder with a copy of the sample devices file and of the served 2.1.0 firmware zip.
	private (string Folder, string Devices) Prepare()
	{
		var folder = belroro.NewFolder();
		File.Copy(Path.Combine(belroro.Work, "www", "files", "8298_2.1.0.zip"), Path.Combine(folder, "8298_2.1.0.zip"));
		return (folder, Belroro.Devices(folder));
	}

	[Fact]
	public void ListShowsTheReleasesNewestFirst()
	{
		var (code, output, _) = belroro.Run("firmware list --pid 8298");

		Assert.Equal(0, code);
		// The pattern requires 9.9.9, 2.1.0 and 2.0.0 in that order, on adjacent lines, with the
		// 2.1.0 row's date and size.
		Assert.Matches(@"8298  9\.9\.9 .*\n8298  2\.1\.0 +2025-03-02 +1 KB\n8298  2\.0\.0 ", output);
		var unknown = belroro.Run("firmware list --pid 1234");
		// A PID without releases exits with 100 and prints only this line on standard error.
		Assert.Equal((100, "Firmware not found.\n"), (unknown.Code, unknown.Error));
	}

	[Fact]
	public void DownloadSavesTheCheckedZip()
	{
		var folder = belroro.NewFolder();

		var (code, _, error) = belroro.Run("firmware download --pid 8298 --version 2.1.0", folder);

		Assert.Equal((0, ""), (code, error));
		Assert.Equal(File.ReadAllBytes(Path.Combine(belroro.Work, "www", "files", "8298_2.1.0.zip")), File.ReadAllBytes(Path.Combine(folder, "8298_2.1.0.zip")));
	}

	[Fact]
	public void DownloadWithAChecksumMismatchFailsAndKeepsNoFile()
	{
		var folder = belroro.NewFolder();

		// The 9.9.9 download fails its checksum, exits with 120 and leaves the folder empty, so no
		// partial zip remains.
		var (code, _, error) = belroro.Run("firmware download --pid 8298 --version 9.9.9", folder);

		Assert.Equal(120, code);
		Assert.Contains("Checksum mismatch", error);
		Assert.Empty(Directory.GetFiles(folder));
	}

	[Fact]
	public void UpdateFlashesTheFirmwareOnceAndThenFindsItUpToDate()
	{
		var (folder, devices) = Prepare();
		var environment = ("FENLARIO_DEVICES_FILE", (string?)devices);

		var update = belroro.Run("firmware update --pid 8298 --firmware-file 8298_2.1.0.zip --region 2 --language 0x0409", folder, environment);
		Assert.Equal((0, ""), (update.Code, update.Error));
		Assert.Contains("Successfully applied firmware '8298_2.1.0.zip' to device '8298'", update.Output);
		Assert.Contains("\"08 02 03\":\"06322E312E3000\"", File.ReadAllText(devices));

		// The second run passes no region or language and still succeeds, because the device
		// already reports the file's version.
		var again = belroro.Run("firmware update --pid 8298 --firmware-file 8298_2.1.0.zip", folder, environment);
		Assert.Equal(0, again.Code);
		Assert.Contains("The device '8298' firmware is already up to date.", again.Output);
	}

	[Fact]
	public void CheckOnlyRunsThePreconditionsWithoutUpdating()
	{
		var (folder, devices) = Prepare();
		var environment = ("FENLARIO_DEVICES_FILE", (string?)devices);
		// A file with a zip name but text content, for the failing precondition below.
		File.WriteAllText(Path.Combine(folder, "other.zip"), "not a zip");

		var (code, output, _) = belroro.Run("firmware update --pid 8298 --firmware-file 8298_2.1.0.zip --check-only", folder, environment);
		Assert.Equal(0, code);
		Assert.Contains("8298  8298_2.1.0.zip  True", output);
		// Compared with the pristine stubs file, so check-only is proved to have written nothing
		// to the device.
		Assert.Equal(File.ReadAllText(Path.Combine(Belroro.Root, "stubs", "devices.json")), File.ReadAllText(devices));

		var failed = belroro.Run("firmware update --pid 8298 --firmware-file other.zip --check-only", folder, environment);
		// The exit code is the code shown in the table's code column for the failed precondition.
		Assert.Equal(5, failed.Code);
		Assert.Contains("8298  other.zip  False  5          The specified firmware file is invalid.", failed.Output);
	}

	/// <summary>
	/// PID 0x206a is refused as a decimal PID, and the language case ends with the exit code the
	/// firmware check reports. In every case the devices file stays unchanged.
	/// </summary>
	[Theory]
	[InlineData("--pid 9344 --firmware-file 8298_2.1.0.zip", 100, "Firmware updates for this device (PID 9344) are not supported")]
	[InlineData("--pid 0x206a --firmware-file 8298_2.1.0.zip", 100, "Invalid PID (decimal): 0x206a")]
	[InlineData("--pid 8298 --firmware-file missing.zip", 100, "Invalid firmware file : missing.zip")]
	[InlineData("--pid 8298 --firmware-file 8298_2.1.0.zip --region north", 100, "Invalid region, language or tune region")]
	[InlineData("--pid 8298 --firmware-file 8298_2.1.0.zip --language 0x0407", 14, "Exit code: 14. Message: The specified language is not supported by the firmware.")]
	public void RefusedUpdatesEndWithTheirExitCode(string arguments, int exitCode, string message)
	{
		var (folder, devices) = Prepare();

		var (code, _, error) = belroro.Run("firmware update " + arguments, folder, ("FENLARIO_DEVICES_FILE", devices));

		Assert.Equal(exitCode, code);
		Assert.Contains(message, error);
		Assert.Equal(File.ReadAllText(Path.Combine(Belroro.Root, "stubs", "devices.json")), File.ReadAllText(devices));
	}
}
