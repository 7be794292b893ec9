/*
 * Adapts the connector's shared event stream and action writer to one root connection's HID
 * traffic. Input reports are the hid-input events whose id matches this connection's transport id,
 * and they end when detached emits. Output logs the bytes as hex and sends a hid-output action
 * without waiting for its task.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;

namespace RennoRo.Sdk.Comm.Hid
{
	/// <summary>HID of one root connection: hid-input events in, hid-output actions out, until the device detaches.</summary>
	internal sealed class HidChannel : IHidIOChannel
	{
		private readonly RootConnectionId connectionId;
		private readonly HidDescriptor descriptor;
		private readonly ITransport transport;
		private readonly ILogger logger;

		public HidChannel(RootConnectionId connectionId, IObservable<Unit> detached, HidDescriptor descriptor, ITransport transport, ILogger logger)
		{
			this.connectionId = connectionId;
			this.descriptor   = descriptor;
			this.transport    = transport;
			this.logger       = logger;
			// Built once. Each subscriber gets its own filter over the shared stream, and a
			// missing value becomes an empty array rather than null.
			InputReports = transport.DeviceConnectorEvents
				.OfType<EventHidInput>()
				.Where(input => input.Id == connectionId.TransportId)
				.TakeUntil(detached)
				.Select(input => new Report { Usage = Usage.Get(input.UsagePage, input.Usage), Data = input.Value ?? [] });
		}

		public IObservable<Report> InputReports { get; }

		/// <summary>
		/// Matches usage page, usage id and report type together, so a usage listed only as Input
		/// is not found as Output.
		/// </summary>
		public bool ContainsUsage(Usage usage, ReportType reportType) => descriptor.Find(usage, reportType) is not null;

		public HidItem? FindDescriptor(Usage usage, ReportType reportType) => descriptor.Find(usage, reportType);

		public void Output(Usage usage, byte[] value)
		{
			logger.Write($"HID output {usage} = {Convert.ToHexString(value)} on {connectionId}", LogLevel.Debug);
			transport.WriteAction(new ActionHidOutput { Id = connectionId.TransportId, UsagePage = usage.Page, Usage = usage.Id, Value = value });
		}
	}
}
