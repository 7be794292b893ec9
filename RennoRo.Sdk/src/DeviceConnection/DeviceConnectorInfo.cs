/*
 * Holds the executable path and command-line arguments used to launch the device connector;
 * arguments default to an empty string.
 */
namespace RennoRo.Sdk.DeviceConnection
{
	internal class DeviceConnectorInfo
	{
		public DeviceConnectorInfo(string path, string arguments = "")
		{
			Path      = path;
			Arguments = arguments;
		}

		public string Path      { get; }
		public string Arguments { get; internal set; }
	}
}
