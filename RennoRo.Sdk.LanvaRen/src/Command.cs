/*
 * Protocol command groups as an Enumeration: each public static field pairs a command id with a
 * name, a description and the Type whose public static fields list that command's subcommands. Get
 * maps an id from a packet header to a Command, and GetSubcommand then maps a subcommand id by
 * searching the fields of SubcommandType through reflection. Ids that match no field do not fail
 * but produce UnknownCommand or UnknownSubcommand instances. Equality and hashing use only Id, and
 * the class also serves as an equality comparer for commands.
 */
using System.Collections.Generic;

namespace RennoRo.Sdk.LanvaRen;

public class Command : Enumeration, System.IEquatable<Command>, IEqualityComparer<Command>
{
	/// <summary>
	/// Protected so that subclasses such as UnknownCommand can create commands beyond the declared
	/// fields.
	/// </summary>
	protected Command(int id, string name, string description, System.Type subcommandType) : base(id, name)
	{
		this.Description = description;
        this.SubcommandType = subcommandType;
	}

	public static readonly Command Ack = new (255, "ACK", @"
 * ACK and NACK are the only legal replies to a WRITE cmd@n
 * Only WRITE cmds may result in ACK replies.@n
 * The LanvaRen acknowledge command has no subcommands.
    ", typeof(UnknownSubcommand));
	public static readonly Command Ident = new (2, "IDENT", "Identification command to read device identification parameters", typeof(IdentSubcommand));
	public static readonly Command File = new (3, "FILE", "Configuration command to read/write device configuration parameters", typeof(FileSubcommand));
	public static readonly Command Hwtest = new (4, "HWTEST", "This command is meant for hardware test.", typeof(HwtestSubcommand));
	public static readonly Command Dfu = new (7, "DFU", "A write of this command will cause the device to enter software upgrade mode", typeof(DfuSubcommand));
	public static readonly Command Device = new (13, "DEVICE", "Device commands.", typeof(DeviceSubcommand));
	public static readonly Command Fwu = new (15, "FWU", "Commands handeled in FWU", typeof(FwuSubcommand));
	public static readonly Command Status = new (18, "STATUS", "Status commands.", typeof(StatusSubcommand));
	public static readonly Command Config = new (19, "CONFIG", "Configuration command to read or write device configuration parameters", typeof(ConfigSubcommand));
	public static readonly Command Mmi = new (26, "MMI", "Man Machine Interface has the following commands.", typeof(MmiSubcommand));
	public static readonly Command Log = new (35, "LOG", "The LanvaRen LOG command group is used for logging device data on an external system.", typeof(LogSubcommand));
	public static readonly Command RemoteMmi = new (36, "REMOTE_MMI", "GNP Remote MMI - Host controlled MMI stored in non persistent memory, supporting 3rd party App interaction.", typeof(RemoteMmiSubcommand));
	public static readonly Command Msteams = new (37, "MSTEAMS", "ASP message query command to read/write Teams device status", typeof(MsteamsSubcommand));
	public static readonly Command Video = new (38, "VIDEO", "Video commands.", typeof(VideoSubcommand));
	public static readonly Command ConfigExt = new (41, "CONFIG_EXT", "Configuration command to read or write device configuration parameters. Continuation of the CONFIG command.", typeof(ConfigExtSubcommand));
	public static readonly Command Echo = new (252, "ECHO", @"
 * The LanvaRen echo command has no subcommands.@n@n
 * READ must echo all data back in a REPLY@n
 * WRITE must be ACKed@n
 * EVENT must be accepted without any subcommand@n
    ", typeof(EchoSubcommand));
	public static readonly Command Nack = new(254, "NACK", @"
 * ACK and NACK are the only legal replies to a WRITE cmd@n
 * Only WRITE cmds may result in ACK replies@n
 * NACK may be return only as a result of either a READ or a WRITE
    ", typeof(NackSubcommand));

	/// <summary>
	/// Free text kept only for display; the lookups never read it.
	/// </summary>
	public string Description { get; }

    /// <summary>
    /// Must name a type whose public static fields are the subcommands; GetSubcommand searches only
    /// fields declared on that type itself.
    /// </summary>
    public System.Type SubcommandType { get; }

    /// <summary>
    /// An unregistered id, e.g. 100, gives a new UnknownCommand(100) instead of null.
    /// </summary>
    public static Command Get(int id) => Enumeration.Find<Command>(id) ?? new UnknownCommand(id);

    /// <summary>
    /// Virtual so a subclass can resolve its own subcommands; a missing id, or a matching field
    /// that is not a Subcommand, gives an UnknownSubcommand tied to this command and the requested
    /// id.
    /// </summary>
    public virtual Subcommand GetSubcommand(int subcommandId) => Enumeration.Find(this.SubcommandType, subcommandId) as Subcommand ?? new UnknownSubcommand(this, subcommandId);

    public static bool operator ==(Command a, Command b)
    {
        if ((object) a != null)
        {
            return a.Equals(b);
        }

        return (object) b == null;
    }

    public static bool operator !=(Command a, Command b) => !(a == b);

    public override bool Equals(object obj) => this.Equals(obj as Command);

    public bool Equals(Command other) => (object) other != null && this.Id == other.Id;

    /// <summary>
    /// Comparer form of equality that compares the two commands' Ids directly.
    /// </summary>
    public bool Equals(Command x, Command y)
    {
        return x.Id == y.Id;
    }

    /// <summary>
    /// Rejects null with ArgumentNullException, otherwise uses the Id-based hash below.
    /// </summary>
    public int GetHashCode(Command obj)
    {
        if ((object) obj == null)
            throw new System.ArgumentNullException(nameof (obj));
        return obj.GetHashCode();
    }

    /// <summary>
    /// Mixes in only Id, matching Equals, so any two commands that Equals matches hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        int hashCode = 1460282102;
        hashCode = hashCode * -1521134295 + this.Id.GetHashCode();
        return hashCode;
    }
}
