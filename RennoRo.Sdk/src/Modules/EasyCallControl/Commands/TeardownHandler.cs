/*
 * Ends an Easy Call Control instance exactly once. Teardown unsubscribes call state, marks the
 * instance inactive, emits on OnTeardown and, unless told otherwise, force-releases the call lock.
 * CheckActive lets other code refuse work after teardown.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Modules.EasyCallControl.Commands;

/// <summary>
///     Handler responsible for handling teardown of Easy Call Control instance
/// </summary>
internal sealed class TeardownHandler : ITeardownHandler, IDisposable
{
    private readonly CallState callState;
    private readonly CallLockHandler callLockHandler;
    private readonly ILogger logger;
    private readonly BehaviorSubject<bool> teardownState = new(false);

    /// <summary>
    /// Never reset, so an instance cannot be revived after teardown.
    /// </summary>
    private bool tornDown;

    public TeardownHandler(CallState callState, CallLockHandler callLockHandler, ILogger logger)
    {
        this.callState = callState;
        this.callLockHandler = callLockHandler;
        this.logger = logger;
        // Skip(1) drops the initial false that the BehaviorSubject replays, so OnTeardown fires
        // only when teardown actually happens.
        OnTeardown = teardownState.Skip(1).ToUnit();
    }

    public void Dispose()
    {
        teardownState.Dispose();
    }

    public IObservable<System.Reactive.Unit> OnTeardown { get; }

    public async Task Teardown(bool tryReleaseCallLock = true)
    {
        // A second teardown throws instead of repeating the steps.
        if (tornDown) throw new SdkUsageException("Easy Call Control instance already torn down.");
        callState.UnsubscribeState();
        // The flag is set before emitting, so subscribers that call CheckActive already see the
        // instance as inactive.
        tornDown = true;
        teardownState.OnNext(tornDown);

        // Passing false skips releasing the call lock.
        if (tryReleaseCallLock) await callLockHandler.ForceReleaseCallLock();
        logger.Write("Teardown complete. Create new Easy Call Control instance to continue usage.");
    }

    public void CheckActive()
    {
        if (tornDown) throw new SdkUsageException("Inactive instance. Either device disconnected or teardown was " +
                                                  "called. Create new EasyCallControl instance to continue usage.");
    }
}
