/*
 * Channel lookups that search all of a device's connections.
 */
using System.Collections.Generic;
using System.Linq;
using RennoRo.Sdk.GNP;

namespace RennoRo.Sdk.Core.Types
{
	public static class DeviceExtensions
	{
		/// <summary>The default GNP channel of the first connection that has one.</summary>
		public static IDefaultGnpChannel GetDefaultGnpChannel(this IDevice device)
		{
			// Connections are tried in CurrentConnections order and the first with a default GNP
			// channel wins; a device with no connections throws.
			foreach (var connection in device.CurrentConnections)
				if (connection.TryGetChannel<IDefaultGnpChannel>(out var channel))
					return channel;

			throw new FeatureNotSupportedException($"The device {device.Name} has no GNP channel.");
		}

		public static IEnumerable<T> SelectChannel<T>(this IEnumerable<IConnection> connections) where T : ICommunicationChannel
			=> connections.SelectMany(connection => connection.OfType<T>());
	}
}
