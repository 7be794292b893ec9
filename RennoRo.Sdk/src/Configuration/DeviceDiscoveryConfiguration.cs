namespace RennoRo.Sdk.Configuration
{
	/// <summary>How the SDK finds and starts the device connector.</summary>
	public class DeviceDiscoveryConfiguration
	{
		/// <summary>Path of the connector; %VARIABLES% are expanded. Empty: the connector bundled beside the SDK.</summary>
		public string DeviceConnectorPath { get; set; } = string.Empty;

		/// <summary>Command-line arguments for the connector; %VARIABLES% are expanded.</summary>
		public string? DeviceConnectorArguments { get; set; }

		/// <summary>Lets the connector use classic Bluetooth.</summary>
		public bool EnableBluetoothClassic { get; set; }
	}

	/// <summary>Settings of the SDK's transport logging; none yet.</summary>
	public class TransportLoggingConfiguration
	{
	}
}
