/*
 * SDK-side port that reads events and writes actions through SdkEndSerializer, and passes the name
 * "device connector" to its base.
 */
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using RennoRo.Sdk.DeviceConnector.Protocol.Port;
using System.Diagnostics;
using System.IO;

namespace RennoRo.Sdk.DeviceConnector.Protocol
{
    public class StreamSdkEndPort : StreamProtocolPort<EventBase, ActionBase>
    {
        public StreamSdkEndPort(Stream input, Stream output) : base(input, output, Serializers.SdkEndSerializer, "device connector")
        {
        }

        /// <summary>
        /// Crosses the child process's pipes: its stdout becomes this port's input and its stdin
        /// becomes the output.
        /// </summary>
        public StreamSdkEndPort(Process deviceConnectorSubProcess) : this(deviceConnectorSubProcess.StandardOutput.BaseStream, deviceConnectorSubProcess.StandardInput.BaseStream) { }
    }
}
