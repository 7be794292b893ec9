/*
 * Keeps the calls of the multi-call control in a concurrent dictionary keyed by call id. Each new
 * PhoneCallContext gets the shared logger, channel and call state plus a reference back to this
 * registry. The call in focus, which commands are sent to, is chosen by state priority.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl;

internal sealed class PhoneCallRegistry : IDisposable
{
    /// <summary>
    /// Higher wins: incoming 4, active 3, on hold 2, idle 1; a state missing from this table ranks
    /// 0 in GetPriority.
    /// </summary>
    static readonly Dictionary<MultiCallControlState, int> StatePriorities = new()
    {
        { MultiCallControlState.IncomingCall, 4 },
        { MultiCallControlState.ActiveCall, 3 },
        { MultiCallControlState.OnHold, 2 },
        { MultiCallControlState.Idle, 1 },
    };


    private readonly ConcurrentDictionary<string, IMultiPhoneCall> phoneCalls;

    private ILogger logger;
    private IEasyCallControlChannel callControlChannel;
    private ICallState callState;


    public PhoneCallRegistry(ILogger logger, IEasyCallControlChannel callControlChannel, ICallState callState)
    {
        this.logger = logger;
        this.callControlChannel = callControlChannel;
        this.callState = callState;
        phoneCalls = new ConcurrentDictionary<string, IMultiPhoneCall>();
    }

    public bool HasIncomingCall => phoneCalls.Values
        .Any(c => c.State == MultiCallControlState.IncomingCall);


    /// <summary>
    /// Each call is disposed and then the dictionary is emptied, so later lookups find nothing.
    /// </summary>
    public void Dispose()
    {
        foreach (var c in phoneCalls.Values)
        {
            c.Dispose();
        }

        phoneCalls.Clear();
    }

    /// <summary>
    /// Counts every entry, whatever its state.
    /// </summary>
    public int CallsInProgress => phoneCalls.Count;


    /// <summary>
    /// A null id gets a new GUID; an id passed in, as after an accepted ring, is used as it is. The
    /// indexer replaces any entry already stored under that id.
    /// </summary>
    public PhoneCallContext CreateNewIdleCall(string callId = null)
    {
        callId ??= GenerateCallId();
        var newCall = new PhoneCallContext(logger, callControlChannel, callState, callId, this);
        phoneCalls[newCall.CallId] = newCall;
        return newCall;
    }

    public static string GenerateCallId() => Guid.NewGuid().ToString();


    /// <summary>
    /// Returns null when no call has that id.
    /// </summary>
    internal IMultiPhoneCall Find(string callId)
    {
        phoneCalls.TryGetValue(callId, out var call);
        return call;
    }

    /// <summary>
    /// Only an entry this call actually removed is disposed, so removing an id twice disposes once.
    /// </summary>
    internal void Remove(string callId)
    {
        if (phoneCalls.TryRemove(callId, out var call))
        {
            call.Dispose();
        }
    }

    /// <summary>
    /// Example: with one active and one held call, the active call (3) beats the held call (2).
    /// Ties keep the dictionary's enumeration order, and an empty registry gives null.
    /// </summary>
    public IMultiPhoneCall GetCallInFocus() =>
        phoneCalls.Values
            .OrderByDescending(GetPriority)
            .FirstOrDefault();

    public IMultiPhoneCall GetActiveCall() => phoneCalls.Values
        .FirstOrDefault(c => c.State == MultiCallControlState.ActiveCall);

    static int GetPriority(IMultiPhoneCall phoneCall) => 
        StatePriorities.TryGetValue(phoneCall.State, out var priority) ? priority : 0;
}
