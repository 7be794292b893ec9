/*
 * Subcommand with id -1 and an empty name, built with PacketTypes.All.
 */
namespace RennoRo.Sdk.LanvaRen;

public class EmptySubcommand : Subcommand
{
	internal EmptySubcommand(Command command)
			: base(command, -1, string.Empty, PacketTypes.All)
	{ }


}
