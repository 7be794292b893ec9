/*
 * Byte array joining helpers and a hex printer with a 0x prefix on each byte.
 */
using System.Collections.Generic;
using System.Linq;

namespace RennoRo.Sdk.LanvaRen;

internal static class Bytes
{
	public const byte Zero = 0;

	public static byte[] Concat(byte b, byte[] bytes)
	{
		byte[] newArray = new byte[bytes.Length + 1];
		newArray[0] = b;
		bytes.CopyTo(newArray, 1);
		return newArray;
	}

	/// <summary>
	/// When either input is empty the other array itself is returned, not a copy, so the result can
	/// share storage with an argument.
	/// </summary>
	public static byte[] Concat(byte[] a, byte[] b)
	{
		if (a.Length == 0)
			return b;
		if (b.Length == 0)
			return a;

		byte[] c = new byte[a.Length + b.Length];
		a.CopyTo(c, 0);
		b.CopyTo(c, a.Length);
		return c;
	}

	/// <summary>
	/// Joins left to right through the two-array overload, e.g. {1}, {}, {2,3} gives {1,2,3}; no
	/// arrays gives a new empty array and a single array is returned as is.
	/// </summary>
	public static byte[] Concat(params byte[][] arrays)
	{
		int length = arrays.Length;

		if (length == 0)
			return new byte[0];

		if (length == 1)
			return arrays[0];

		byte[] result = arrays[0];
		for (int i = 1; i < length; i++)
		{
			result = Bytes.Concat(result, arrays[i]);
		}
		return result;
	}

	/// <summary>
	/// Prints e.g. {10, 255} as "0x0A 0xFF".
	/// </summary>
	public static string PrintInHex(IEnumerable<byte> bytes)
	{
		return string.Join(" ", bytes.Select(b => $"0x{b:X2}"));
	}
}
