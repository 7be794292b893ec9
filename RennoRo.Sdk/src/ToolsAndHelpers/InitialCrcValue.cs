/*
 * Named start values for a CRC computation: one is zero and two are non-zero.
 */
namespace RennoRo.Sdk.ToolsAndHelpers;

internal enum InitialCrcValue
{
    Zeros = 0x00000000,
    NonZero1 = 0x0000FFFF,
    NonZero2 = 0x00001D0F
}
