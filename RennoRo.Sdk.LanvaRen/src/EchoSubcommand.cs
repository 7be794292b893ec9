/*
 * Declares the single Command.Echo subcommand, Test, id 0x00, which accepts all four packet types;
 * the private constructor keeps it the only instance.
 */
namespace RennoRo.Sdk.LanvaRen
{
    public class EchoSubcommand : Subcommand
    {
        public static readonly EchoSubcommand Test = new EchoSubcommand(Command.Echo, 0x00, "TEST", PacketType.Write, PacketType.Read, PacketType.Reply, PacketType.Event);

        private EchoSubcommand(Command command, int id, string name, params PacketType[] supportedAttributes) :
            base(command, id, name, supportedAttributes)
        {
        }
    }
}
