/*
 * Formats bytes as space-separated two-digit uppercase hex, e.g. {10, 255} gives "0A FF".
 */
using System;
using System.Linq;

namespace RennoRo.Sdk.LanvaRen;

internal static class ByteExtensions
{
	public static string ToHex(this byte[] bytes)
	{
		return String.Join(" ", bytes.Select(b => b.ToString("X2")));
	}
}
