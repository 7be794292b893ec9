/*
 * Teardown tries to release the call lock unless told not to, OnTeardown emits Unit, and
 * CheckActive takes no arguments.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Modules.EasyCallControl.Commands;

internal interface ITeardownHandler
{
    IObservable<Unit> OnTeardown { get; }
    Task Teardown(bool tryReleaseCallLock = true);
    void CheckActive();
}
