/*
 * Fallback Subcommand named by its id in hex, allowing PacketTypes.All.
 */
namespace RennoRo.Sdk.LanvaRen
{
    public class UnknownSubcommand : Subcommand
    {
        internal UnknownSubcommand(Command command, int id)
            : base(command, id, $"{id:X2}", PacketTypes.All)
        {
        }
    }
}
