/*
 * Device addresses as an Enumeration: each public static field is one known address, found by id
 * in Get or by name in Parse through reflection, and turned into the single byte a packet carries
 * as its source or destination. Equality and hashing go by Id alone, so an address built for an
 * unknown id equals any other Address with that id.
 */
namespace RennoRo.Sdk.LanvaRen;

public class Address : Enumeration, System.IEquatable<Address>
{
	private Address(int id, string name) : base(id, name) { }

	/// <summary>
	/// An id with no matching field yields a fresh instance named "Unknown" instead of null; e.g.
	/// Get(99) gives an Unknown address with Id 99, which still converts to byte 99.
	/// </summary>
	public static Address Get(int id) => Enumeration.Find<Address>(id) ?? new(id, "Unknown");

	public static Address Parse(string name)
	{
		// Matches names without regard to case and returns null when no field matches.
		return Enumeration.Parse<Address>(name);
	}
    public static System.Collections.Generic.IEnumerable<Address> GetAll()
    {
        return Enumeration.GetAll<Address>();
    }
    public static readonly Address Pc = new(0, "PC");
	public static readonly Address Base = new(1, "BASE");
	public static readonly Address Secondary = new(2, "SECONDARY");
	public static readonly Address Deskstand = new(3, "DESKSTAND");
	public static readonly Address Headset1 = new(4, "HS1");
	public static readonly Address Headset2 = new(5, "HS2");
	public static readonly Address Headset3 = new(6, "HS3");
	public static readonly Address Headset4 = new(7, "HS4");
	public static readonly Address HeadsetViaUsb = new(8, "HS_BT_USB");
	public static readonly Address Mobile = new(9, "MOBILE");
	public static readonly Address HeadsetViaCradle = new(10, "HS_CRADLE");
	public static readonly Address Cradle = new(21, "CRADLE");
	public static readonly Address DeskHub = new (48, "DESK_HUB");
	public static readonly Address SecondaryPc = new (49, "SECONDARY_PC");
	public static readonly Address ExternalChip1 = new (50, "EXT_CHIP");
	public static readonly Address ExternalChip2 = new (51, "EXT_CHIP2");
	public static readonly Address Undefined = new (255, "GN_NO");
	/// <summary>
	/// Lets an Address be passed where a byte is expected; ToByte keeps only the low 8 bits of Id,
	/// and every id declared here fits in 0 to 255.
	/// </summary>
	public static implicit operator byte(Address address) => address.ToByte();

	public byte ToByte() => (byte)this.Id;
	public static bool operator ==(Address a, Address b)
	{
        // The casts to object make these plain reference checks against null and keep them from
        // calling this operator again.
        if ((object) a != null)
        {
            return a.Equals(b);
        }

        return (object) b == null;
    }

    public static bool operator !=(Address a, Address b) => !(a == b);

    public override bool Equals(object obj) => this.Equals(obj as Address);

    public bool Equals(Address other) => (object) other != null && this.Id == other.Id;

    public override int GetHashCode()
    {
        int hashCode = 1460282102;
        hashCode = hashCode * -1521134295 + this.Id.GetHashCode();
        return hashCode;
    }
}
