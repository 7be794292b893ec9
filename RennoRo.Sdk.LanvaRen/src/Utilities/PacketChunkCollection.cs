/*
 * Keeps byte chunks in the order they were added and treats them as one continuous buffer. GetByte
 * reads across chunk boundaries, DataSize totals their lengths on each call, and
 * RemoveChunksForPacketLength takes whole chunks off the front.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RennoRo.Sdk.LanvaRen.Utilities
{
    internal class PacketChunkCollection : IEnumerable<byte[]>
    {
        private readonly List<byte[]> dataChunks = new List<byte[]>();

        public void Add(byte[] chunk)
        {
            dataChunks.Add(chunk);
        }

        public int DataSize => dataChunks.Aggregate(0, (current, chunk) => current + chunk.Length);

        /// <summary>
        /// Walks the chunks, subtracting earlier lengths; with chunks of 3 and 4 bytes, index 5
        /// reads byte 2 of the second chunk.
        /// </summary>
        public byte GetByte(int index)
        {
            var chunkOffset = 0;

            for (var chunkIndex = 0; chunkIndex < dataChunks.Count; chunkIndex++)
            {
                var indexInChunk = index - chunkOffset;
                if (indexInChunk < dataChunks[chunkIndex].Length)
                {
                    return dataChunks[chunkIndex][indexInChunk];
                }
                chunkOffset += dataChunks[chunkIndex].Length;
            }

            throw new ArgumentOutOfRangeException(nameof(index));
        }

        /// <summary>
        /// Never splits a chunk, so it can remove more than dataSize: chunks of 3 and 4 with
        /// dataSize 5 removes both. dataSize must not exceed DataSize.
        /// </summary>
        internal byte[][] RemoveChunksForPacketLength(int dataSize)
        {
            var currentChunkIndex = 0;
            var removedDataSize = 0;

            while (removedDataSize < dataSize)
            {
                removedDataSize += dataChunks[currentChunkIndex].Length;
                currentChunkIndex++;
            }

            var removedChunks = dataChunks.Take(currentChunkIndex).ToArray();
            dataChunks.RemoveRange(0, currentChunkIndex);

            return removedChunks;
        }

        public IEnumerator<byte[]> GetEnumerator()
        {
            return dataChunks.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
