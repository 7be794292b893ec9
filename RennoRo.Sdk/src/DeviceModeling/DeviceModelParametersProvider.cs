using System.Threading.Tasks;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.GNP;

namespace RennoRo.Sdk.DeviceModeling
{
	/// <summary>What identifies the model of a device, e.g. for firmware and configuration.</summary>
	public interface IDeviceModelParameters
	{
	}

	/// <summary>The model parameters of a device that offers no GNP: its product id only.</summary>
	public class DeviceModelParameters : IDeviceModelParameters
	{
		public DeviceModelParameters(int productId) => ProductId = productId;

		public int ProductId { get; }
	}

	public class DeviceModelParametersProvider
	{
		/// <summary>Reads variant and firmware version of a GNP device; a device without GNP gets its product id only.</summary>
		public async Task<IDeviceModelParameters> GetDeviceModelParameters(IDevice device)
		{
			if (!device.CurrentConnections.SelectChannel<IDefaultGnpChannel>().Any())
				return new DeviceModelParameters(device.ProductId);

			return await GnpDeviceModelParameters.Create(device);
		}
	}
}
