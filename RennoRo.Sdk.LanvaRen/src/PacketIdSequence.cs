/*
 * Hands out consecutive packet ids under a lock, so concurrent callers each get a different one.
 */
namespace RennoRo.Sdk.LanvaRen
{
    public class PacketIdSequence
    {
        private PacketId sequenceNumber;
        private readonly object sequenceLock = new object();

        public PacketIdSequence(PacketId initialId)
        {
            sequenceNumber = initialId;
        }

        public static PacketIdSequence New()
        {
            return new PacketIdSequence(PacketId.New());
        }

        /// <summary>
        /// Advances before returning, so the initial id itself is never handed out; after 256 calls
        /// the ids repeat.
        /// </summary>
        public PacketId GetNextId()
        {
            lock (sequenceLock)
            {
                sequenceNumber = sequenceNumber.Next();
                return sequenceNumber;
            }
        }
    }
}
