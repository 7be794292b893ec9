/*
 * Runs belroro's config commands in fresh folders, each holding a config.json written by Prepare
 * and, where the test needs the device, a copy of the devices file. The tests check show's table
 * and validation failure, and check-only's comparison of configured firmware and ringer volume
 * with each attached headset of PID 8298. They also check that resolve downloads the firmware the
 * config names and that apply flashes it and sets the properties. A check-only line ending in True
 * means something differs from the config and False means nothing does.
 */
using System.Text.Json.Nodes;

namespace Tests.Cli;

public class ConfigTests(Belroro belroro) : IClassFixture<Belroro>
{
	/// A folder with a copy of the sample devices file and a config.json for the stand-in headset
	/// (firmware 2.1.0, the given ringer volume) and for a PID that is not attached.
	private (string Folder, (string, string?) Devices) Prepare(int ringerVolume = 3, string firmware = "2.1.0")
	{
		var folder = belroro.NewFolder();
		// The $$ raw string takes {{…}} as interpolation, so the single braces stay literal JSON.
		File.WriteAllText(Path.Combine(folder, "config.json"), $$"""
			{
			  "name": "Office",
			  "deviceModels": [
			    { "pid": 8298, "variant": "0002", "firmware": { "version": "{{firmware}}", "region": 2, "language": "0x0409" }, "properties": { "ringerVolume": {{ringerVolume}} } },
			    { "pid": 8300, "properties": { "ringerVolume": 2 } }
			  ]
			}
			""");
		// The second element is ready to pass as an environment entry to Run.
		return (folder, ("FENLARIO_DEVICES_FILE", Belroro.Devices(folder)));
	}

	[Fact]
	public void ShowPrintsTheConfiguredModels()
	{
		var (folder, _) = Prepare();

		var (code, output, _) = belroro.Run("config show", folder);

		Assert.Equal(0, code);
		// PID 8300's model has no firmware entry, so its firmware column is blank while its
		// property is still listed.
		Assert.Contains("Configuration Office :\nPID   Firmware          Properties\n----  ----------------  ------------\n8298  ./8298_2.1.0.zip  ringerVolume\n8300                    ringerVolume\n", output);
		// A pid given as a string fails validation; show then exits with 100 and names the file on
		// standard error.
		File.WriteAllText(Path.Combine(folder, "other.json"), """{ "name": "Office", "deviceModels": [ { "pid": "8298" } ] }""");
		var refused = belroro.Run("config show --config other.json", folder);
		Assert.Equal((100, $"Failed to validate config file: {Path.Combine(folder, "other.json")}\n"), (refused.Code, refused.Error));
	}

	[Fact]
	public void CheckOnlyComparesFirmwareAndPropertiesWithTheDevice()
	{
		// Firmware 2.0.0 and volume 3 are the values the devices file already holds, which the
		// device list and property get tests also show, so check-only finds nothing to change.
		var (folder, devices) = Prepare(ringerVolume: 3, firmware: "2.0.0");
		var (code, output, _) = belroro.Run("config apply --check-only", folder, devices);
		Assert.Equal(0, code);
		Assert.Contains("Office         False", output);
	}

	/// Two headsets of the PID, one of them off the configured volume: whichever the SDK lists first,
	/// each one's own value is compared.
	[Fact]
	public void CheckOnlyReadsEveryAttachedHeadsetOfThePid()
	{
		// Both orders are run, so the outcome cannot depend on which of the two headsets the SDK
		// reports first.
		foreach (var (firstVolume, secondVolume) in new[] { ("03", "05"), ("05", "03") })
		{
			var (folder, devices) = Prepare(ringerVolume: 3, firmware: "2.0.0");
			var file = JsonNode.Parse(File.ReadAllText(devices.Item2!))!;
			// The copy gets a new id and serial number, so it counts as a second headset of the
			// same PID rather than a duplicate.
			var second = file["devices"]![0]!.DeepClone();
			second["id"] = "T3";
			second["serialNumber"] = "HS0002";
			second["values"]!["08 13 03"] = secondVolume;
			file["devices"]![0]!["values"]!["08 13 03"] = firstVolume;
			file["devices"]!.AsArray().Add(second);
			File.WriteAllText(devices.Item2!, file.ToJsonString());

			// One of the two headsets is off volume 3 in either order, so each run must report a
			// difference.
			Assert.Contains("Office         True", belroro.Run("config apply --check-only", folder, devices).Output);
		}
	}

	[Fact]
	public void ResolveDownloadsTheMissingFirmwareAndApplyUpdatesTheDevice()
	{
		// Volume 7 and firmware 2.1.0 both differ from the device, so apply has firmware and
		// properties to write.
		var (folder, devices) = Prepare(ringerVolume: 7);

		var resolve = belroro.Run("config resolve", folder);
		Assert.Equal(0, resolve.Code);
		Assert.Contains("Config is ready.", resolve.Output);
		// Resolve stores the served zip byte for byte next to config.json, where the firmware
		// column's ./8298_2.1.0.zip path points.
		Assert.Equal(File.ReadAllBytes(Path.Combine(belroro.Work, "www", "files", "8298_2.1.0.zip")), File.ReadAllBytes(Path.Combine(folder, "8298_2.1.0.zip")));

		var (code, output, error) = belroro.Run("config apply", folder, devices);
		Assert.Equal((0, ""), (code, error));
		Assert.Contains("Successfully applied firmware './8298_2.1.0.zip' to device '8298'\nApplying properties to device '8298'\nSkipping configuration. Device '8300' not online", output);
		// Apply writes the new version value into the devices file itself, under the key the
		// firmware update writes.
		Assert.Contains("\"08 02 03\":\"06322E312E3000\"", File.ReadAllText(devices.Item2!));
		// After apply, the same check-only that would show a difference now finds none.
		Assert.Contains("Office         False", belroro.Run("config apply --check-only", folder, devices).Output);
	}
}
