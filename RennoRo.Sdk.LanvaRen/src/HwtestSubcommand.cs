/*
 * Declares Command.Hwtest's one subcommand, Bist, with id 0x52 and all four packet types allowed;
 * the private constructor prevents further instances.
 */
namespace RennoRo.Sdk.LanvaRen
{
    public class HwtestSubcommand : Subcommand
    {
        public static readonly HwtestSubcommand Bist = new HwtestSubcommand(Command.Hwtest, 0x52, "BIST", PacketType.Write, PacketType.Read, PacketType.Reply, PacketType.Event);

        private HwtestSubcommand(Command command, int id, string name, params PacketType[] supportedAttributes) :
            base(command, id, name, supportedAttributes)
        {
        }
    }
}
