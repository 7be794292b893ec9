/*
 * Returns a random byte; Next's exclusive upper bound makes 0xff reachable.
 */
using System;

namespace RennoRo.Sdk.LanvaRen.Utilities
{
    internal static class RandomByte
    {
        private static readonly Random Random = new Random();

        public static byte Next()
        {
            return (byte)Random.Next(0x00, 0xff + 1);
        }
    }
}
