/*
 * Exposes received packets as an observable stream for subscribers.
 */
using System;

namespace RennoRo.Sdk.LanvaRen
{
    public interface IPacketListener
    {
        IObservable<Packet> ReceivedPackets { get; }
    }
}
