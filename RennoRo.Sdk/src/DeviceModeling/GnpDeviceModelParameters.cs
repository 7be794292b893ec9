/*
 * Collects the values that pick a device model: product id, variant and firmware version. Create
 * reads the variant, then the firmware version, one after the other over the device's default Gnp
 * channel. Any failed read fails the whole call.
 */
using System;
using System.Threading.Tasks;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.GNP;
using RennoRo.Sdk.GNP.Serialization;
using RennoRo.Sdk.LanvaRen;

namespace RennoRo.Sdk.DeviceModeling
{
	public class GnpDeviceModelParameters : IDeviceModelParameters
	{
		public GnpDeviceModelParameters(int pid, DeviceVariant variant, System.Version firmwareVersion)
		{
			FirmwareVersion = firmwareVersion;
			ProductId       = pid;
			Variant         = variant;
		}

		public System.Version  FirmwareVersion { get; }
		public int             ProductId       { get; }
		public DeviceVariant Variant         { get; }

		internal static async Task<GnpDeviceModelParameters> Create(IDevice device)
		{
			var gnpChannel = device.GetDefaultGnpChannel();
			var variant    = await ReadVariant(device, gnpChannel);

			var firmwareVersion = await gnpChannel.Read(IdentSubcommand.Version).Deserialize(
				d =>
				{
					// The version arrives as a length-prefixed string, so "2.1.7" becomes Version
					// 2.1.7. Text that Version.Parse rejects makes Create throw.
					string? versionString = d.ParseLengthPrefixedString();
					return System.Version.Parse(versionString!);
				});

			return new GnpDeviceModelParameters(device.ProductId, variant, firmwareVersion);
		}

		private static async Task<DeviceVariant> ReadVariant(IDevice device, IDefaultGnpChannel gnpChannel)
		{
			// Only the base of a headset uses the PrimHsType read; every other device reads the
			// standard Type subcommand.
			if (IsBase(device.Type, gnpChannel.Address))
			{
				return await ReadBaseVariant(gnpChannel);
			}

			return await ReadStandardVariant(gnpChannel);
		}

		private static async Task<DeviceVariant> ReadBaseVariant(IDefaultGnpChannel gnpChannel)
		{
			try
			{
				// If the base doesn't support PrimHsType, signalled by
				// FeatureNotSupportedException or an UnknownSubCmd nack, the standard Type read is
				// used instead. Any other error propagates.
				return await ReadVariantFromCommand(gnpChannel, IdentSubcommand.PrimHsType);
			}
			catch (Exception e) when (e is FeatureNotSupportedException
			                          || e is NackException nack && nack.Nack == NackSubcommand.UnknownSubCmd)
			{
				return await ReadStandardVariant(gnpChannel);
			}
		}

		private static Task<DeviceVariant> ReadStandardVariant(IDefaultGnpChannel gnpChannel)
		{
			return ReadVariantFromCommand(gnpChannel, IdentSubcommand.Type);
		}

		private static Task<DeviceVariant> ReadVariantFromCommand(
			IDefaultGnpChannel gnpChannel, Subcommand variantSubcommand)
		{
			return gnpChannel.Read(variantSubcommand).Deserialize(DeviceVariant.Deserialize);
		}

		internal static bool IsBase(DeviceType deviceType, Address address)
		{
			return deviceType == DeviceType.Headset && address == Address.Base;
		}
	}
}
