/*
 * Combinable flags for how a string is framed: trailing zero, length prefix.
 */
using System;

namespace RennoRo.Sdk.LanvaRen.DataTypes
{
    [Flags]
    public enum StringProperties
    {
        None = 0,
        ZeroTerminated = 0x1,
        IncludeLength = 0x2
    }
}
