/*
 * Publishes packets as an observable stream for subscribers.
 */
using System;

namespace RennoRo.Sdk.LanvaRen
{
    public interface IPacketAssembler
    {
        IObservable<Packet> Packets { get; }
    }
}
