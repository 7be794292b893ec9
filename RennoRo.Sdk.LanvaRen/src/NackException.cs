/*
 * Exception thrown when a device answers with a NACK; it keeps the NackSubcommand and builds its
 * message from the subcommand name and the text NackReason gives for it, adding packet type and
 * subcommand when a header is supplied.
 */
namespace RennoRo.Sdk.LanvaRen;

using System;
using System.Runtime.Serialization;

[Serializable]
public class NackException : LanvaRenException,
	ISerializable
{
	public NackException(NackSubcommand nack)
		: base("The packet was declined by the device (" +
			nack.Name +
			"): " +
			NackReason.GetReason(nack))
	{
		this.Nack = nack;
	}

	public NackException(PacketHeader header, NackSubcommand nack)
			: base($"The {header.Type} {header.Subcommand} packet was " +
				"declined by the device (" +
				$"{nack.Name}): {NackReason.GetReason(nack)}")
	{
		this.Nack = nack;
	}

	/// <summary>
	/// Restores Nack by looking up the id that GetObjectData stored under "Nack" among the
	/// subcommands of Command.Nack.
	/// </summary>
	protected NackException(SerializationInfo info, StreamingContext context) : base(info, context)
	{
		Nack = (NackSubcommand)Command.Nack.GetSubcommand((int)info.GetValue("Nack", typeof(int)));
	}

	public NackSubcommand Nack { get; }
	void ISerializable.GetObjectData(
		SerializationInfo info,
		StreamingContext context)
	{
		GetObjectData(info, context);
		info.AddValue("Nack", Nack.Id);
	}
}
