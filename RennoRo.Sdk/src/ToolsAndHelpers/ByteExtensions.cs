/*
 * Renders bytes as uppercase two-digit hex pairs separated by spaces.
 */
using System.Linq;

namespace RennoRo.Sdk.ToolsAndHelpers
{
    internal static class ByteExtensions
    {
        public static string ToHex(this byte[] bytes) => string.Join(" ", bytes.Select(b => b.ToString("X2")));
    }
}
