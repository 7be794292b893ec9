using System.Text.Json;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.LanvaRen.DataTypes;

namespace Tests.Sdk;

/// <summary>Tests that start the device connector stand-in: they share its environment variable, so they run alone.</summary>
[CollectionDefinition("DeviceConnector", DisableParallelization = true)]
public class DeviceConnectorCollection
{
}

/// <summary>A devices file of the device connector stand-in (stubs/DeviceConnector), named by its environment variable.</summary>
internal sealed class StandInDevices : IDisposable
{
	public const int Vid = 0x0B0E;
	private const string Variable = "FENLARIO_DEVICES_FILE";
	private readonly string? previousPath = Environment.GetEnvironmentVariable(Variable);

	public StandInDevices(params object[] devices)
	{
		Write(devices);
		Environment.SetEnvironmentVariable(Variable, Path);
	}

	public string Path { get; } = System.IO.Path.GetTempFileName();

	/// <summary>Replaces the file in one step, so the stand-in never reads half of it.</summary>
	public void Write(object[] devices, int? exitCode = null)
	{
		File.WriteAllText(Path + ".tmp", JsonSerializer.Serialize(new { exitCode, devices }));
		File.Move(Path + ".tmp", Path, true);
	}

	public static IApi StartSdk() => Init.InitSdk(new Config());

	/// <summary>A GNP device that answers IDENT.TYPE (variant: type byte 1) and IDENT.VERSION at its address.</summary>
	public static object GnpDevice(string id, string serial, int pid, string type, string firmware, int address = 8, object? child = null)
		=> new
		{
			id, name = "Device " + serial, serialNumber = serial, vid = Vid, pid, gnp = true, child,
			values = new Dictionary<string, string> { [$"{address:X2} 02 02"] = type, [$"{address:X2} 02 03"] = Text(firmware) }
		};

	public static object HidDevice(string id, string serial, int pid, bool gnp = false)
		=> new { id, name = "Device " + serial, serialNumber = serial, vid = Vid, pid, gnp };

	/// <summary>A headset behind a dongle, at address 04.</summary>
	public static object Child(string serial, int pid, string firmware)
		=> new
		{
			name = "Headset " + serial, serialNumber = serial, pid,
			values = new Dictionary<string, string> { ["04 02 02"] = "0002", ["04 02 03"] = Text(firmware) }
		};

	public static string Text(string text) => Convert.ToHexString(new Utf8String(text).GetBytes());

	public void Dispose()
	{
		Environment.SetEnvironmentVariable(Variable, previousPath);
		File.Delete(Path);
	}
}
