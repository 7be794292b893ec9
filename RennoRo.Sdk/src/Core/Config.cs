using RennoRo.Sdk.Configuration;

namespace RennoRo.Sdk.Core
{
	/// <summary>Configuration object used when initializing the Fenlario SDK.</summary>
	public sealed class Config
	{
		/// <param name="partnerKey">Used to grant an app access to the local SDK via the cloud. </param>
		/// <param name="appId">Can be used to identify the app.</param>
		/// <param name="appName">Can be used to identify the app.</param>
		public Config(string? partnerKey = null, string? appId = null, string? appName = null)
		{
			// Each of the three values may be null, and none of them can be changed from outside
			// the class after construction.
			PartnerKey = partnerKey;
			AppId = appId;
			AppName = appName;
		}

		/// <summary>Used to grant an app access to the local SDK via the cloud. </summary>
		public string? PartnerKey { get; private set; }

		/// <summary>Can be used to identify the app. </summary>
		public string? AppId { get; private set; }

		/// <summary>Can be used to identify the app. </summary>
		public string? AppName { get; private set; }

		/// <summary>Controls the amount of debug logging produced by the SDK. </summary>
		public bool DebugLogging { get; set; }

		/// <summary> Configuration that controls how the SDK will search for and manage devices.</summary>
		public DeviceDiscoveryConfiguration DeviceDiscovery { get; } = new DeviceDiscoveryConfiguration();

		/// <summary> Configuration that controls SDK level logging. </summary>
		public TransportLoggingConfiguration TransportLogging { get; } = new TransportLoggingConfiguration();
	}
}
