/*
 * Picks the bundled device connector executable for the running OS and takes extra arguments from
 * the discovery configuration. Executables are found in a per-OS subfolder of a folder next to
 * this assembly. GetDeviceConnectorInfo throws InitException when no file exists at the chosen
 * path.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using RennoRo.Sdk.Configuration;
using RennoRo.Sdk.Core;

namespace RennoRo.Sdk.DeviceConnection
{
	internal class OsDeviceConnectorLocator : IDeviceConnectorLocator
	{
		/// <summary>
		/// For example, with the assembly in /app the result is
		/// /app/Fenlario.Utilities/DeviceConnector.
		/// </summary>
		private static readonly string ConsoleAppsFolder = 
			Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!, 
									 "Fenlario.Utilities", 
									 "DeviceConnector");

		private readonly DeviceDiscoveryConfiguration config;

		public OsDeviceConnectorLocator(DeviceDiscoveryConfiguration configuration)
		{
			config = configuration;
		}

		public DeviceConnectorInfo GetDeviceConnectorInfo()
		{
			var deviceConnectorInfo = GetOsSpecificDeviceConnector();

			if (!File.Exists(deviceConnectorInfo.Path)) throw new InitException($"The Fenlario Device Connector was not found in {deviceConnectorInfo.Path}. Make sure your build copies the executable correctly.");

			return deviceConnectorInfo;
		}

		private DeviceConnectorInfo GetOsSpecificDeviceConnector()
		{
			// Null arguments become an empty string, so the Windows branch can append to them.
			var args = config.DeviceConnectorArguments ?? string.Empty;

			// The order of checks matters. Linux and OSX are tested first, and the Darwin text
			// check in IsMacCatalyst then catches Darwin systems not reported as OSX. Any OS that
			// matches none of these throws.
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux)) return new DeviceConnectorInfo(Path.Combine(ConsoleAppsFolder, "linux", "fenlario-device-connector"), args);
			if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return new DeviceConnectorInfo(Path.Combine(ConsoleAppsFolder, "darwin", "fenlario-device-connector"), args);
			if (IsMacCatalyst()) return new DeviceConnectorInfo(GetMacCatalystDeviceConnectorPath(), args);
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				// Only Windows adds the classic Bluetooth flag, with a leading space. For example,
				// args "--v" give "--v --enable-classic-bt", and empty args give "
				// --enable-classic-bt".
				string enableClassicBt = config.EnableBluetoothClassic ? " --enable-classic-bt" : string.Empty;
				return new DeviceConnectorInfo(Path.Combine(ConsoleAppsFolder, "win32", "fenlario-device-connector.exe"), args + enableClassicBt);
			}

			throw new InitException("Unsupported OS");
		}

		private static bool IsMacCatalyst()
		{
			return RuntimeInformation.OSDescription.IndexOf("Darwin", StringComparison.InvariantCultureIgnoreCase) >= 0;
		}

		private static string GetMacCatalystDeviceConnectorPath()
		{
			// This path goes one level up from the assembly's folder into Resources instead of
			// using ConsoleAppsFolder.
			return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!,
				"..", "Resources", "Fenlario.Utilities", "DeviceConnector", "darwin", "fenlario-device-connector");
		}
	}
}
