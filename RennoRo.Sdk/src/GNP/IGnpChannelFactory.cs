using RennoRo.Sdk.Comm.Hid;
using RennoRo.Sdk.ConnectionDetection;

namespace RennoRo.Sdk.GNP;

internal interface IGnpChannelFactory
{
    /// <summary>
    /// Builds the GNP channel for one transport on top of its HID channel, with the monitor that
    /// reports when it disconnects. Null when the connector offers no GNP.
    /// </summary>
    IGnpCommunicationChannel? CreateGnpChannel(string transportId, IHidIOChannel hidChannel,
        IDisconnectMonitor disconnectMonitor);
}
