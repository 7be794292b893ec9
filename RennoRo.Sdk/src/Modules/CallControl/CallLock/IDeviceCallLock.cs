/*
 * A device-level call lock that takes no transport id; taking it reports success as a bool, and
 * LockHeld streams whether the lock is held.
 */
using System;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Modules.CallControl.CallLock;

internal interface IDeviceCallLock
{
    IObservable<bool> LockHeld { get; }
    Task<bool> TryTakeCallLock();
    Task ReleaseCallLock();
}
