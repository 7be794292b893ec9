/*
 * Picks the GNP channel call for an operation's optional address. A null address uses the channel
 * overloads that take no address; a set address uses the overloads that take one.
 */
using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.GNP;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Properties.Gnp;
  
  static class DefaultGnpChannelExtensions
{
    /// <summary>
    /// Only the no-address branch passes DefaultTimeout explicitly; the addressed Read is called
    /// without a timeout argument.
    /// </summary>
    public static Task<PacketData> ReadFromConfigurableAddress(this IDefaultGnpChannel gnpChannel, Address address, Subcommand subcommand, PacketData payload) =>
       address != null
              ? gnpChannel.Read(address, subcommand, payload)
              : gnpChannel.Read(subcommand, payload, gnpChannel.DefaultTimeout);

    public static Task WriteToConfigurableAddress(this IDefaultGnpChannel gnpChannel, Address address, Subcommand subcommand, PacketData payload)=>
         address != null
              ? gnpChannel.Write(address, subcommand, payload, gnpChannel.DefaultTimeout)
              : gnpChannel.Write(subcommand, payload, gnpChannel.DefaultTimeout);

    /// <summary>
    /// Fire-and-forget: nothing is awaited or returned.
    /// </summary>
    public static void SendEventToConfigurableAddress(this IDefaultGnpChannel gnpChannel, Address address, Subcommand subcommand, PacketData payload)
    {
        if (address == null)
            gnpChannel.SendEvent(subcommand, payload);
        else
            gnpChannel.SendEvent(address, subcommand, payload);
    }
}
