/*
 * Value identities for connections and devices, used wherever ids are compared or hashed. A root
 * connection id equals another only by transport id; a device id with serial numbers compares
 * vendor and serials in order, and one without them is equal by transport id alone. Ids of
 * different kinds never compare equal.
 */
using System;
using System.Linq;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Core
{
	/// <summary>Identifies a root connection by the connector's transport id.</summary>
	internal sealed class RootConnectionId : IConnectionId, IEquatable<RootConnectionId>
	{
		public RootConnectionId(string transportId) => TransportId = transportId;

		public bool IsChild => false;
		public string TransportId { get; }

		public bool Equals(RootConnectionId? other) => other is not null && TransportId == other.TransportId;
		/// <summary>
		/// Any other IConnectionId, a child id included, compares unequal here.
		/// </summary>
		public bool Equals(IConnectionId? other) => Equals(other as RootConnectionId);
		public override bool Equals(object? obj) => Equals(obj as RootConnectionId);
		public override int GetHashCode() => TransportId.GetHashCode();
		public override string ToString() => TransportId;
	}

	/// <summary>Identifies a device by vendor id and serial numbers.</summary>
	internal sealed class DeviceId : IDeviceId
	{
		private readonly int vendorId;
		private readonly string[] serialNumbers;

		public DeviceId(int vendorId, string[] serialNumbers)
		{
			this.vendorId      = vendorId;
			this.serialNumbers = serialNumbers;
		}

		/// <summary>
		/// Serial order matters: serials {"A","B"} and {"B","A"} are unequal; equal ids join to the
		/// same string and so hash alike.
		/// </summary>
		public bool Equals(IDeviceId? other)
			=> other is DeviceId id && id.vendorId == vendorId && id.serialNumbers.SequenceEqual(serialNumbers);

		public override bool Equals(object? obj) => Equals(obj as IDeviceId);
		public override int GetHashCode() => HashCode.Combine(vendorId, string.Join(",", serialNumbers));
		/// <summary>
		/// e.g. vendor 71 with serials A1 and B2 prints "0x0047:A1,B2".
		/// </summary>
		public override string ToString() => $"0x{vendorId:X4}:{string.Join(",", serialNumbers)}";
	}

	/// <summary>Identifies a device without serial number by its transport id.</summary>
	internal sealed class TransportDeviceId : IDeviceId
	{
		private readonly string transportId;

		public TransportDeviceId(string transportId) => this.transportId = transportId;

		public bool Equals(IDeviceId? other) => other is TransportDeviceId id && id.transportId == transportId;
		public override bool Equals(object? obj) => Equals(obj as IDeviceId);
		public override int GetHashCode() => transportId.GetHashCode();
		public override string ToString() => transportId;
	}
}
