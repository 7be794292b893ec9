/*
 * Fallback Command for an id with no known definition. Its name is the id in two-digit hex, so 10
 * gives "0A", and every subcommand id it is asked for becomes an UnknownSubcommand.
 */
using RennoRo.Sdk.LanvaRen.Utilities;

namespace RennoRo.Sdk.LanvaRen
{
    public class UnknownCommand : Command
    {
        internal UnknownCommand(int id)
            : base(id, $"{id:X2}", "The command was unknown at build time. It is either a new command or invalid.", typeof(Subcommand))
        {
        }

        public override Subcommand GetSubcommand(int subcommandId) => new UnknownSubcommand(this, subcommandId);
    }
}
