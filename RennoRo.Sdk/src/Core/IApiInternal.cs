/*
 * Internal contracts behind the public API, plus ChannelCollection, which holds one connection's
 * channels. ChannelCollection copies the given sequence into a list once, answers each lookup by
 * scanning that list for the first channel of the requested type, and disposes the disposable
 * channels with itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Core
{
	internal interface IApiInternal : IApi, IDisposable
	{
		ILogger Logger { get; }
		Comm.ITransport Transport { get; }
		IObservable<DeviceConnector.Protocol.Events.EventReady> ReadyEvents { get; }
		Task Start();
	}

	internal interface IConnectionInternal : IConnection, IDisposable
	{
		void SetDevice(IDevice device);
	}

	internal interface IDeviceDetector : IObservableCollection<IDevice>
	{
		IObservable<Unit> InitialScanComplete { get; }
	}

	/// <summary>A service that lives as long as the Api and is disposed with it.</summary>
	internal interface IBackgroundService : IDisposable
	{
	}

	internal interface IChannelCollection : IEnumerable<ICommunicationChannel>
	{
		bool HasChannel<T>() where T : ICommunicationChannel;
		T GetChannel<T>() where T : ICommunicationChannel;
		bool TryGetChannel<T>(out T channel) where T : ICommunicationChannel;
	}

	/// <summary>The channels of one connection; a lookup by type returns the first channel of that type.</summary>
	internal sealed class ChannelCollection : IChannelCollection, IDisposable
	{
		private readonly List<ICommunicationChannel> channels;

		public ChannelCollection(IEnumerable<ICommunicationChannel> channels) => this.channels = channels.ToList();

		public bool HasChannel<T>() where T : ICommunicationChannel => TryGetChannel<T>(out _);

		/// <summary>
		/// A missing channel becomes FeatureNotSupportedException, e.g.
		/// GetChannel&lt;IDefaultGnpChannel&gt;() on a connection without GNP throws with "No
		/// IDefaultGnpChannel channel.".
		/// </summary>
		public T GetChannel<T>() where T : ICommunicationChannel
			=> TryGetChannel<T>(out var channel) ? channel : throw new FeatureNotSupportedException($"No {typeof(T).Name} channel.");

		public bool TryGetChannel<T>(out T channel) where T : ICommunicationChannel
		{
			// OfType matches by assignability, so when two channels implement T the one listed
			// first wins; FirstOrDefault gives null when none does, which the return turns into
			// false.
			channel = channels.OfType<T>().FirstOrDefault()!;
			return channel is not null;
		}

		public IEnumerator<ICommunicationChannel> GetEnumerator() => channels.GetEnumerator();

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

		public void Dispose()
		{
			// Channels that are not IDisposable are left alone, and the list is not cleared.
			foreach (var channel in channels.OfType<IDisposable>()) channel.Dispose();
		}
	}
}
