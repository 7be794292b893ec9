using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RennoRo.Sdk.Comm;
using RennoRo.Sdk.ConnectionDetection;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceConnection;
using RennoRo.Sdk.GNP;

namespace RennoRo.Sdk.Core
{
	/// <summary>Starts the SDK.</summary>
	public static class Init
	{
		/// <summary>
		/// Builds the SDK, starts the device connector and waits for it to be ready. The devices attached at start
		/// follow; <see cref="IApi.InitialScanComplete"/> tells when they are listed. Dispose the returned instance
		/// to end the connector.
		/// </summary>
		/// <exception cref="InitException">The connector could not be found, started, or did not get ready.</exception>
		public static IApi InitSdk(Config config)
		{
			var logger = new Logger(config.DebugLogging);
			new ConfigValidator(logger).Validate(config);

			IDeviceConnectorLocator locator = string.IsNullOrWhiteSpace(config.DeviceDiscovery.DeviceConnectorPath)
				? new OsDeviceConnectorLocator(config.DeviceDiscovery)
				: new SpecificDeviceConnectorLocator(config.DeviceDiscovery);
			var transport          = new Transport(new DeviceConnectorFactory(locator), logger);
			var featureSwitchBoard = new DeviceConnectorFeatureSwitchBoard();
			var powerModeDetector  = new PowerModeChangeDetector(transport);
			var connectionFactory  = new ConnectionFactory(logger, transport, new GnpChannelFactory(transport, featureSwitchBoard),
				powerModeDetector, new GnpAddressProbe());
			var connectionDetector = new ConnectionDetector(transport, connectionFactory, powerModeDetector, logger);
			var api = new Api(new DeviceDetector(connectionDetector, logger), transport, new List<IBackgroundService>(), logger,
				featureSwitchBoard, config);

			try
			{
				Task.Run(api.Start).GetAwaiter().GetResult();
			}
			catch (Exception e)
			{
				api.Dispose();
				throw e as InitException ?? new InitException($"The Fenlario Device Connector could not be started: {e.Message}", e);
			}

			return api;
		}
	}
}
