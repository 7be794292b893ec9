/*
 * Uses the device connector path from the discovery configuration and expands %NAME% environment
 * variables in it and in the arguments. Unlike the OS locator, it doesn't check that the file
 * exists.
 */
using System;
using RennoRo.Sdk.Configuration;

namespace RennoRo.Sdk.DeviceConnection
{
	internal class SpecificDeviceConnectorLocator : IDeviceConnectorLocator
	{
		private readonly DeviceDiscoveryConfiguration config;

		public SpecificDeviceConnectorLocator(DeviceDiscoveryConfiguration config)
		{
			this.config = config;
		}

		public DeviceConnectorInfo GetDeviceConnectorInfo()
		{
			return new DeviceConnectorInfo(Environment.ExpandEnvironmentVariables(config.DeviceConnectorPath), GetCommandLineArguments());
		}

		private string GetCommandLineArguments()
		{
			string commandLineArguments = string.IsNullOrWhiteSpace(config.DeviceConnectorArguments) ? string.Empty : Environment.ExpandEnvironmentVariables(config.DeviceConnectorArguments);

			// The flag is added on every OS, with a leading space, even when the arguments are
			// empty.
			if (config.EnableBluetoothClassic)
				commandLineArguments += " --enable-classic-bt";

			return commandLineArguments;
		}
	}
}
