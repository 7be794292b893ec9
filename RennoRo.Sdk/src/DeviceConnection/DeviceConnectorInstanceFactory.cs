/*
 * Supplies an existing IDeviceConnector instead of a process: each Create call returns a new
 * wrapper around the same instance.
 */
namespace RennoRo.Sdk.DeviceConnection
{
	internal class DeviceConnectorInstanceFactory : IDeviceConnectorFactory
	{
		private readonly IDeviceConnector deviceConnector;

		public DeviceConnectorInstanceFactory(IDeviceConnector deviceConnector)
		{
			this.deviceConnector = deviceConnector;
		}

		public IDeviceConnectorProcess Create()
		{
			return new DeviceConnectorWrapper(deviceConnector);
		}
	}
}
