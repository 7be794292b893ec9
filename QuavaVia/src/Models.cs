/*
 * Plain data shapes used by the commands: device rows, property read results, the config.json
 * model, log settings and firmware release entries. The Firmware.Language field is read through
 * LocaleIdJsonConverter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RennoRo.Sdk.Properties;

namespace QuavaVia;

/// <summary>
/// Only Success is named. Failure codes such as 110 are passed as plain ints.
/// </summary>
public enum ExitCode
{
    Success = 0
}

/// <summary>
/// An attached device as the commands show it; "N/A" marks a value the SDK could not read.
/// </summary>
public class Device
{
    public int VendorId { get; set; }
    public int ProductId { get; set; }
    public string Variant { get; set; } = string.Empty;
    public string FirmwareVersion { get; set; } = string.Empty;
    public string SerialNumber { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
}

public class PropertyResult
{
    public int ProductId { get; set; }
    public string SerialNumber { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    /// <summary>
    /// This starts as null and must be set before use. OutputWriter renders it from its text as
    /// JSON.
    /// </summary>
    public PropertyValue Value { get; set; } = null!;
}

/// <summary>
/// A config.json file (shape: ConfigValidator/config.schema.json).
/// </summary>
public class Configuration
{
    public string Name { get; set; } = string.Empty;
    public List<DeviceModel> DeviceModels { get; set; } = new();
}

public class DeviceModel
{
    public int PID { get; set; }
    public string? Variant { get; set; }
    public Firmware? Firmware { get; set; }
    /// <summary>
    /// Values stay raw JTokens, so any JSON shape passes through without conversion.
    /// </summary>
    public Dictionary<string, JToken>? Properties { get; set; }
}

public class Firmware
{
    public string? LocalPath { get; set; }
    public string? Version { get; set; }
    public int? Region { get; set; }
    /// <summary>
    /// This field goes through the custom converter instead of being read as a plain number.
    /// </summary>
    [JsonConverter(typeof(LocaleIdJsonConverter))]
    public int? Language { get; set; }
    public int? TuneRegion { get; set; }
}

public class LogConfiguration(string logName, string logLocation)
{
    public string LogName { get; } = logName;
    public string LogLocation { get; } = logLocation;
}

/// <summary>
/// One entry of the firmware service's release list.
/// </summary>
public class FirmwareRelease
{
    public string FirmwareVersion { get; set; } = string.Empty;
    /// <summary>
    /// OutputWriter prints DateTime values as yyyy-MM-dd, so the time of day is not shown.
    /// </summary>
    public DateTime ReleaseDate { get; set; }
    public long SizeInKilobytes { get; set; }
    public string? DownloadPath { get; set; }
    public string? Md5Checksum { get; set; }
}
