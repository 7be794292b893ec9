/*
 * Test fixture that starts the WebServer build from stubs as a child process in a new temporary
 * work folder and reads the address it prints. It then runs the make-data script to fill the www
 * folder the server serves. Start and Run launch the built belroro with environment variables that
 * point every download and telemetry URL at that server and its data home into the work folder.
 * Running collects the output of commands that keep going until killed. Dispose kills the server
 * and deletes the work folder. Belroro and the server are taken from the same build configuration
 * as the tests.
 */
using System.Diagnostics;
using System.Text;
using System.Text.Json.Nodes;

namespace Tests.Cli;

/// The built belroro, run as a child process against the web-service stand-in (one per test class)
/// with its own home folder, so that no test sees the user's definitions.
public sealed class Belroro : IDisposable
{
	/// <summary>
	/// Found by walking up from the test output folder to the folder that holds RennoRo.slnx.
	/// </summary>
	public static readonly string Root = FindRoot();
	/// <summary>
	/// The test output folder is bin/&lt;configuration&gt;/net10.0, so its parent's name is the
	/// configuration, for example Debug for bin/Debug/net10.0.
	/// </summary>
	private static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;
	public static readonly string Folder = Path.Combine(Root, "QuavaVia", "bin", Configuration, "net10.0");
	private readonly Process server;

	public Belroro()
	{
		Work = Directory.CreateTempSubdirectory("belroro-tests-").FullName;
		// The server runs with the work folder as its working directory. It gets the www folder,
		// the argument "0" and the telemetry log path, and that log is where TelemetryLog later
		// reads the requests.
		server = Process.Start(Info(Path.Combine(Root, "stubs", "WebServer", "bin", Configuration, "net10.0", "WebServer"), Work, Path.Combine(Work, "www"), "0", TelemetryLog))!;
		// The first output line holds the address after " at "; the text after the first " at "
		// loses its trailing slash, so "… at X/" gives X.
		BaseUrl = server.StandardOutput.ReadLine()!.Split(" at ")[1].TrimEnd('/');
		using var makeData = Process.Start(Info("bash", Work, Path.Combine(Root, "stubs", "WebServer", "make-data"), Path.Combine(Work, "www"), BaseUrl))!;
		makeData.WaitForExit();
	}

	public string Work { get; }
	public string BaseUrl { get; }
	public string TelemetryLog => Path.Combine(Work, "telemetry.log");

	/// A new empty folder under the fixture's work folder.
	public string NewFolder() => Directory.CreateDirectory(Path.Combine(Work, Guid.NewGuid().ToString("N"))).FullName;

	/// A copy of the sample devices file stubs/devices.json in the folder, for FENLARIO_DEVICES_FILE.
	public static string Devices(string folder)
	{
		var file = Path.Combine(folder, "devices.json");
		File.Copy(Path.Combine(Root, "stubs", "devices.json"), file);
		return file;
	}

	/// Replaces the devices file in one step, with the devices that the filter keeps.
	public static void WriteDevices(string file, Func<JsonNode, bool> keep)
	{
		var devices = JsonNode.Parse(File.ReadAllText(Path.Combine(Root, "stubs", "devices.json")))!;
		// DeepClone is required because a JsonNode can belong to only one parent, and each kept
		// device is added to a new array.
		var kept = devices["devices"]!.AsArray().Where(device => keep(device!)).Select(device => device!.DeepClone()).ToArray();
		// Writing a .tmp file and moving it over the original means a watching belroro never reads
		// a half-written devices file.
		File.WriteAllText(file + ".tmp", new JsonObject { ["devices"] = new JsonArray(kept) }.ToJsonString());
		File.Move(file + ".tmp", file, true);
	}

	public Process Start(string arguments, string? folder = null, params (string Name, string? Value)[] environment)
	{
		var info = Info(Path.Combine(Folder, "belroro"), folder ?? Work);
		// Arguments are split on spaces, so no single argument can contain a space; repeated
		// spaces yield no empty arguments.
		foreach (var argument in arguments.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			info.ArgumentList.Add(argument);
		// The data home inside the work folder keeps installed definitions apart from the user's
		// own.
		info.Environment["XDG_DATA_HOME"] = Path.Combine(Work, "home");
		// Null entries keep values from the test runner's environment out of the child; tests that
		// need these variables pass them explicitly.
		info.Environment["FENLARIO_CLI_DEFINITION_PATH"] = null;
		info.Environment["FENLARIO_DEVICES_FILE"] = null;
		// Telemetry is off unless a test passes its own value, because the loop below runs last
		// and overrides these defaults.
		info.Environment["Settings__TelemetryDisabled"] = "true";
		info.Environment["ApiUrls__LatestJsonUrl"] = BaseUrl + "/LATEST.json";
		info.Environment["ApiUrls__FirmwareBaseUrl"] = BaseUrl;
		info.Environment["ApiUrls__DefinitionsLatestJsonUrl"] = BaseUrl + "/definitions/LATEST.json";
		info.Environment["ApiUrls__TelemetryEndpointUrl"] = BaseUrl + "/telemetry";
		foreach (var (name, value) in environment)
			info.Environment[name] = value;
		return Process.Start(info)!;
	}

	public (int Code, string Output, string Error) Run(string arguments, string? folder = null, params (string Name, string? Value)[] environment)
	{
		using var process = Start(arguments, folder, environment);
		// Standard error is read asynchronously while standard output is read to its end. A child
		// that fills one pipe while the other is being read would otherwise block both processes.
		var error = process.StandardError.ReadToEndAsync();
		var output = process.StandardOutput.ReadToEnd();
		// After 60 seconds the whole process tree is killed, and the exit code returned is then
		// that of the killed process.
		if (!process.WaitForExit(60_000))
			process.Kill(true);
		return (process.ExitCode, output, error.Result);
	}

	/// A running belroro whose output is collected, for the watch commands.
	public sealed class Running : IDisposable
	{
		private readonly Process process;
		private readonly StringBuilder output = new();

		public Running(Process process)
		{
			this.process = process;
			// Output and error go into one builder from event threads, so every access takes the
			// lock; at the end of each stream Data is null and an empty line is appended.
			process.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
			process.ErrorDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
		}

		public string WaitFor(string text)
		{
			// Checks first and sleeps 100 ms after each miss, up to 300 checks or about 30
			// seconds. It returns everything collected so far, including text before the match.
			for (var waited = 0; waited < 300; waited++, Thread.Sleep(100))
				lock (output)
					if (output.ToString().Contains(text))
						return output.ToString();
			lock (output)
				throw new TimeoutException($"No '{text}' in:\n{output}");
		}

		/// <summary>
		/// Waits up to 20 seconds for the exit and gives -1 if the process is still running.
		/// </summary>
		public int ExitCode => process.WaitForExit(20_000) ? process.ExitCode : -1;

		public void Dispose()
		{
			// Kills the process tree only if still running, since Kill on an exited process is not
			// needed.
			if (!process.HasExited)
				process.Kill(true);
			process.Dispose();
		}
	}

	private static ProcessStartInfo Info(string file, string folder, params string[] arguments)
	{
		var info = new ProcessStartInfo(file, arguments)
		{
			WorkingDirectory = folder,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			RedirectStandardInput = true,
			StandardOutputEncoding = Encoding.UTF8,
		};
		return info;
	}

	private static string FindRoot()
	{
		var folder = new DirectoryInfo(AppContext.BaseDirectory);
		while (!File.Exists(Path.Combine(folder.FullName, "RennoRo.slnx")))
			folder = folder.Parent!;
		return folder.FullName;
	}

	public void Dispose()
	{
		server.Kill(true);
		server.Dispose();
		// An IOException while deleting is ignored, so a file still held open does not fail the
		// fixture.
		try { Directory.Delete(Work, true); } catch (IOException) { }
	}
}
