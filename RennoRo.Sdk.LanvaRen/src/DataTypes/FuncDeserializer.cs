/*
 * Adapts a plain byte-array function into an IGnpDeserializer<T>: Create infers T from the
 * delegate, and Deserialize passes the function the bytes that GetBytes returns for the packet
 * data.
 */
using System;

namespace RennoRo.Sdk.LanvaRen.DataTypes
{
    internal static class FuncDeserializer
    {
        public static FuncDeserializer<T> Create<T>(Func<byte[], T> deserialize)
        {
            return new FuncDeserializer<T>(deserialize);
        }
    }

    internal class FuncDeserializer<T> : IGnpDeserializer<T>
    {
        private readonly Func<byte[], T> deserialize;

        public FuncDeserializer(Func<byte[], T> deserialize)
        {
            this.deserialize = deserialize;
        }

        public T Deserialize(PacketData data)
        {
            return deserialize(data.GetBytes());
        }
    }
}
