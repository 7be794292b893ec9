/*
 * Port used inside the Device Connector: it reads actions and writes events through
 * DeviceConnectorEndSerializer, and passes the name "SDK" to its base.
 */
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using RennoRo.Sdk.DeviceConnector.Protocol.Port;
using System;
using System.IO;

namespace RennoRo.Sdk.DeviceConnector.Protocol
{
    public class StreamDeviceConnectorEndPort : StreamProtocolPort<ActionBase, EventBase>
    {
        public StreamDeviceConnectorEndPort(Stream input, Stream output) : base(input, output, Serializers.DeviceConnectorEndSerializer, "SDK")
        {
        }

        /// <summary>
        /// Defaults to this process's own stdin and stdout.
        /// </summary>
        public StreamDeviceConnectorEndPort() : this(Console.OpenStandardInput(), Console.OpenStandardOutput())
        {
        }
    }
}
