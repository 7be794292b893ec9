/*
 * A call lock per transport id: a take attempt resolves to an event response, release is by
 * transport id, and CallLockReleased emits strings.
 */
using System;
using System.Threading.Tasks;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;

namespace RennoRo.Sdk.Modules.CallControl.CallLock;

internal interface IConnectionCallLock
{
    IObservable<string> CallLockReleased { get; }
    Task<EventResponseCallLock> TryTakeCallLock(string transportId);
    Task ReleaseCallLock(string transportId);
}
