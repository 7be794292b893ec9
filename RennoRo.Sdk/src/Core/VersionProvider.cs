using System;
using System.Reactive.Linq;
using NuGet.Versioning;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;

namespace RennoRo.Sdk.Core
{
	/// <summary>The SDK's own version and the version that the connector reports in its ready event.</summary>
	internal sealed class VersionProvider
	{
		public VersionProvider(IObservable<EventReady> readyEvents, ILogger logger, VersionParser parser)
		{
			SdkVersion = parser.Parse(typeof(VersionProvider).Assembly.GetName().Version?.ToString(3));
			// A missing ready event ends this stream empty instead of with an error, which nobody handles.
			DeviceConnectorVersion = readyEvents
				.Select(ready => parser.Parse(ready.Version))
				.Catch((Exception e) =>
				{
					logger.Write($"No version from the Fenlario Device Connector: {e.Message}", LogLevel.Error);
					return Observable.Empty<SemanticVersion>();
				});
		}

		public SemanticVersion SdkVersion { get; }
		public IObservable<SemanticVersion> DeviceConnectorVersion { get; }
	}

	internal sealed class VersionParser
	{
		/// <summary>Reads "1.2.3" or a looser form such as "1.2" or "1.2.3.4"; anything else is 0.0.0.</summary>
		public SemanticVersion Parse(string? version)
			=> NuGetVersion.TryParse(version, out var parsed) ? parsed : new SemanticVersion(0, 0, 0);
	}
}
