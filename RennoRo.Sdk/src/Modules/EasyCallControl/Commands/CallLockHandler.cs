/*
 * Guards the device's call lock for one application. TakeCallLock asks ICallControl once and
 * caches the answer. ReleaseCallLock gives the lock back only when no calls remain.
 * ForceReleaseCallLock gives it back whenever it is believed held.
 */
using System;
using System.Threading.Tasks;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.CallControl;

namespace RennoRo.Sdk.Modules.EasyCallControl.Commands;

internal class CallLockHandler
{
    private readonly ICallControl callControl;
    private readonly ICallState callState;
    private readonly ILogger logger;
    /// <summary>
    /// Set when the lock was granted or when the request threw; while it is set, repeat
    /// TakeCallLock calls return early.
    /// </summary>
    private bool hasLock = false;

    public CallLockHandler(ICallControl callControl, ICallState callState, ILogger logger)
    {
        this.callControl = callControl;
        this.callState = callState;
        this.logger = logger;
    }

    public async Task TakeCallLock()
    {
        if (hasLock)
        {
            return;
        }

        try
        {
            hasLock = await callControl.TakeCallLock();
        }
        catch (Exception e)
        {
            // A thrown request counts as holding the lock, so the caller goes on after the warning
            // is logged.
            hasLock = true;
            logger.Write(e.Message, LogLevel.Warning, StackLayer.NetLib);
        }

        if (!hasLock)
        {
            throw new SdkUsageException(
                "Device is used by another softphone. Only one application can use the device at a time.");
        }
    }

    public async Task ReleaseCallLock()
    {
        // Keeping the lock while OngoingCalls is above zero stops one ended call from freeing the
        // device while others continue.
        if (callState.CurrentState.OngoingCalls == 0)
        {
            await callControl.ReleaseCallLock();
            hasLock = false;
        }
    }

    public async Task ForceReleaseCallLock()
    {
        if (hasLock)
        {
            await callControl.ReleaseCallLock();
        }
    }
}
