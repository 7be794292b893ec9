/*
 * Builds the device connector process from the path and arguments the locator supplies, without
 * starting it. All three standard streams are redirected because DeviceConnector speaks its
 * protocol over them and reads error output. Shell execution is off, as redirection requires, and
 * no window is shown.
 */
using System;
using System.Diagnostics;
using System.IO;
using RennoRo.Sdk.Core;

namespace RennoRo.Sdk.DeviceConnection
{
	internal class DeviceConnectorFactory : IDeviceConnectorFactory
	{
		private readonly IDeviceConnectorLocator _locator;

		public DeviceConnectorFactory(IDeviceConnectorLocator locator)
		{
			_locator = locator;
		}

		public IDeviceConnectorProcess Create()
		{
			var connectorInfo = _locator.GetDeviceConnectorInfo();

			try
			{
				// The working directory is the executable's folder, or the current directory when
				// the path has no folder part.
				var deviceConnectorProcess = new Process
				{
					StartInfo = new ProcessStartInfo
					{
						FileName         = connectorInfo.Path,
						WorkingDirectory = Path.GetDirectoryName(connectorInfo.Path) ?? Environment.CurrentDirectory,
						Arguments        = connectorInfo.Arguments,
						UseShellExecute  = false,
						CreateNoWindow   = true,
						WindowStyle      = ProcessWindowStyle.Hidden,

						RedirectStandardOutput = true,
						RedirectStandardInput  = true,
						RedirectStandardError  = true
					}
				};

				return new DeviceConnector(deviceConnectorProcess);
			}
			catch (Exception originalException)
			{
				// Only failures while setting up the Process are wrapped here; exceptions from the
				// locator call pass through unchanged.
				throw new InitException("Something went wrong when initializing the Fenlario Device Connector", originalException);
			}
		}
	}
}
