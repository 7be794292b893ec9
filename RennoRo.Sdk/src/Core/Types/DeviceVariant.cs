using System;
using RennoRo.Sdk.GNP.Serialization;

namespace RennoRo.Sdk.Core.Types
{
	/// <summary>The IDENT.TYPE answer of a device: byte 1 is its device type; HexForm is the whole answer in hex.</summary>
	public class DeviceVariant
	{
		private DeviceVariant(byte[] data)
		{
			Type    = (DeviceType)data[1];
			HexForm = Convert.ToHexString(data);
		}

		public DeviceType Type { get; }
		public string HexForm { get; }

		public static DeviceVariant Deserialize(byte[] data)
		{
			ListSerialization.CheckLength(data, 2);
			return new DeviceVariant(data);
		}

		public override string ToString() => HexForm;
	}
}
