/*
 * Fixed numeric softphone codes run from 0 through 12 with no gaps, and Other is set apart at 255.
 */
namespace RennoRo.Sdk.GNP.Types;

internal enum DevicePreferredSoftphone
{
    MsOc = 0,
    Cisco = 1,
    Avaya = 2,
    Siemens = 3,
    Alcatel = 4,
    Ibm = 5,
    Aastra = 6,
    Skype = 7,
    Generic = 8,
    Nortel = 9,
    Fenlario = 10,
    Nec = 11,
    Shoretel = 12,
    Other = 255
}
