/*
 * Runs belroro's help, version, definition and telemetry commands. A definition bundle is
 * downloaded from the WebServer and installed into a folder named by FENLARIO_CLI_DEFINITION_PATH,
 * after which the version output and property reads use it. Bundles for another CLI minor version
 * are refused, and the update check is run against the served and a local LATEST.json. Because
 * Start disables telemetry by default, the shared telemetry log holds only events from runs that
 * turn it on explicitly.
 */
using System.Text.Json.Nodes;

namespace Tests.Cli;

public class VersionTests(Belroro belroro) : IClassFixture<Belroro>
{
	[Fact]
	public void HelpListsTheCommands()
	{
		var (code, output, _) = belroro.Run("--help");

		Assert.Equal(0, code);
		// Each command group and the two global options must appear in the help text.
		Assert.All(new[] { "config", "firmware", "device", "property", "version", "--format", "--sdk-timeout" }, name => Assert.Contains(name, output));
	}

	[Fact]
	public void DownloadedDefinitionIsInstalledAndShownInVersions()
	{
		var folder = belroro.NewFolder();
		// Definitions go to a folder inside this test's folder, so the installation is not shared
		// with other tests.
		var definitions = (Name: "FENLARIO_CLI_DEFINITION_PATH", Value: (string?)Path.Combine(folder, "definitions"));
		// With no definition installed, --version prints only the CLI version.
		Assert.Equal("1.7.4\n", belroro.Run("--version", folder).Output);

		var download = belroro.Run("version definition-download --version 1.2.0", folder);
		Assert.Equal(0, download.Code);
		Assert.Equal(File.ReadAllBytes(Path.Combine(belroro.Work, "www", "definitions", "bundle-1.2.0.zip")), File.ReadAllBytes(Path.Combine(folder, "bundle-1.2.0.zip")));

		var update = belroro.Run("version definition-update --file bundle-1.2.0.zip", folder, definitions);
		Assert.Equal(0, update.Code);
		Assert.Contains("Installed definition 1.2.0", update.Output);
		// After the update, --version lists the CLI version and then the installed definition
		// version.
		Assert.Equal("1.7.4, 1.2.0\n", belroro.Run("--version", folder, definitions).Output);
		var info = JsonNode.Parse(belroro.Run("version info --format json", folder, definitions).Output)!;
		Assert.Equal("1.2.0", info["data"]![0]!["Definition Version"]!.GetValue<string>());
		// The property read is given the same definitions path, so it runs with the installed
		// 1.2.0 definitions.
		var property = belroro.Run("property get --pid 8298 --name muteTone", folder, definitions, ("FENLARIO_DEVICES_FILE", Belroro.Devices(folder)));
		Assert.Contains("8298        HS0001         muteTone  false", property.Output);
	}

	[Fact]
	public void BundleForAnotherCliMinorIsRefused()
	{
		var folder = belroro.NewFolder();
		File.Copy(Path.Combine(belroro.Work, "www", "definitions", "bundle-1.1.0.zip"), Path.Combine(folder, "bundle-1.1.0.zip"));

		var (code, _, error) = belroro.Run("version definition-update --file bundle-1.1.0.zip", folder, ("FENLARIO_CLI_DEFINITION_PATH", Path.Combine(folder, "definitions")));

		Assert.Equal(120, code);
		// The 1.1.0 bundle targets CLI 1.6.x while the CLI is 1.7.4, so it exits with 120 before
		// creating the definitions folder.
		Assert.Contains("This definition bundle is for belroro 1.6.x", error);
		Assert.False(Directory.Exists(Path.Combine(folder, "definitions")));
	}

	[Fact]
	public void CheckTellsWhetherAnUpdateIsAvailable()
	{
		// The served LATEST.json names 1.8.0, newer than the running 1.7.4, so an update is
		// reported.
		var available = belroro.Run("version check");
		Assert.Equal(0, available.Code);
		Assert.Contains("Latest CLI: 1.8.0", available.Output);
		Assert.Contains("CLI update available", available.Output);

		var latest = Path.Combine(belroro.NewFolder(), "LATEST.json");
		// A local latest file naming the running version makes the CLI up to date.
		File.WriteAllText(latest, """{"version": "1.7.4", "releases": []}""");
		var upToDate = JsonNode.Parse(belroro.Run($"version check --latest-file-path {latest} --format json").Output)!["data"]![0]!;
		Assert.True(upToDate["isUpToDate"]!.GetValue<bool>());
		Assert.Equal("1.2.0", upToDate["latestDefinitionVersion"]!.GetValue<string>());
	}

	[Fact]
	public void TelemetryEventReachesTheEndpointUnlessDisabled()
	{
		var folder = belroro.NewFolder();
		belroro.Run("version info", folder, ("Settings__TelemetryDisabled", "true"));
		// Downloading 0.0.1 produces a commandFailed event, and this run turns telemetry on.
		belroro.Run("version definition-download --version 0.0.1", folder, ("Settings__TelemetryDisabled", "false"));

		var events = File.ReadAllLines(belroro.TelemetryLog).Where(line => line.Contains("version ")).ToList();
		// Two events name the download command, one of them under commandFailed, while the info
		// run with telemetry off leaves no event.
		Assert.Equal(2, events.Count(line => line.Contains("\"command\":\"version definition-download\"")));
		Assert.Contains(events, line => line.StartsWith("/telemetry/commandFailed\t"));
		Assert.DoesNotContain(events, line => line.Contains("\"command\":\"version info\""));
	}
}
