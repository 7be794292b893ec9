/*
 * Describes a device link. Type defaults to Usb, the first ConnectionType member.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    public enum ConnectionType
    {
        Usb,
        BluetoothClassic,
        BluetoothLe
    }
    
    public class Connection
    {
        public ConnectionType Type { get; set; }
    }
}
