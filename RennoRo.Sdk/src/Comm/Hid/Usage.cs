using System.Collections.Generic;
using System.Linq;
using RennoRo.Sdk.Core.Types;
using HidUsage = RennoRo.Sdk.DeviceConnector.Protocol.Events.HidUsage;

namespace RennoRo.Sdk.Comm.Hid
{
	/// <summary>A HID usage: usage page and usage id. Equal when both match.</summary>
	public sealed record Usage(int Page, int Id)
	{
		public static Usage Get(int page, int id) => new(page, id);

		/// <summary>LED page (0x08) of the HID Usage Tables.</summary>
		public static class GnLed
		{
			public static readonly Usage Mute = new(0x08, 0x09);
			public static readonly Usage OffHook = new(0x08, 0x17);
			public static readonly Usage Ring = new(0x08, 0x18);
			public static readonly Usage Hold = new(0x08, 0x20);
			public static readonly Usage MicMute = new(0x08, 0x21);
		}

		/// <summary>Telephony page (0x0B) of the HID Usage Tables.</summary>
		public static class GnTelephony
		{
			public static readonly Usage Ringer = new(0x0B, 0x9E);
		}
	}

	public enum ReportType
	{
		Input,
		Output,
		Feature
	}

	/// <summary>One item of a device's HID descriptor.</summary>
	public sealed record HidItem(Usage ItemUsage, ReportType ReportType);

	/// <summary>One input report of a device: its usage and value.</summary>
	public sealed class Report
	{
		public Usage Usage { get; init; } = null!;
		public byte[] Data { get; init; } = [];
	}

	/// <summary>The HID items that the connector lists for a device in its attach event.</summary>
	public sealed class HidDescriptor
	{
		/// <summary>Usage pages from 0xFF00 on are vendor-defined; GNP travels on them.</summary>
		private const int FirstVendorUsagePage = 0xFF00;

		public HidDescriptor(IEnumerable<HidUsage> usages)
		{
			Items = usages.Select(u => new HidItem(Usage.Get(u.UsagePage, u.Usage), (ReportType)u.ReportType)).ToList();
		}

		public IReadOnlyList<HidItem> Items { get; }

		public bool SupportsGnp() => Items.Any(item => item.ItemUsage.Page >= FirstVendorUsagePage);

		public HidItem? Find(Usage usage, ReportType reportType)
			=> Items.FirstOrDefault(item => item.ItemUsage == usage && item.ReportType == reportType);
	}

	/// <summary>Input reports of a device.</summary>
	public interface IHidChannel : ICommunicationChannel
	{
		System.IObservable<Report> InputReports { get; }
	}

	/// <summary>Input reports and outputs of a device.</summary>
	public interface IHidIOChannel : IHidChannel
	{
		bool ContainsUsage(Usage usage, ReportType reportType);
		HidItem? FindDescriptor(Usage usage, ReportType reportType);
		void Output(Usage usage, byte[] value);
	}
}
