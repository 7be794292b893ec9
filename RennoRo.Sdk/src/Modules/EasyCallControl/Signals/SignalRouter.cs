/*
 * Routes control signals from the device into call-state actions. GetExtendedSignals tags each
 * signal with whether the current call state says to ignore it. SetupSignalListeners shares that
 * tagged stream among a logger and one handler per signal type: hook switch, mute, flash and
 * reject. Each handler reads state.CurrentState when the signal arrives and picks a single
 * controller call from it. All subscriptions end when the controller reports teardown; calling
 * SetupSignalListeners again adds a second full set of handlers.
 */
using System;
using System.Reactive.Linq;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.CallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Types;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Modules.EasyCallControl.Signals
{
    internal class SignalRouter
    {
        private readonly ICallStateController callStateController;
        private readonly IObservable<ICallControlSignal> deviceSignals;
        private readonly ILogger logger;
        private readonly ICallState state;

        public SignalRouter(ICallState callState, ICallStateController callStateController, IObservable<ICallControlSignal> deviceSignals, ILogger logger)
        {
            state = callState;
            this.callStateController = callStateController;
            this.deviceSignals = deviceSignals;
            this.logger = logger;
        }

        public void SetupSignalListeners()
        {
            // Share gives the six subscribers below one subscription to the device signals, so
            // ShouldIgnore runs once per signal and every handler sees the same accepted flag.
            var signals = GetExtendedSignals().Share();

            var acceptedSignals = signals.Where(signal => signal.accepted)
                                         .Select(tuple => tuple.signal);

            // The exact complement of acceptedSignals, so every signal is logged once, either as
            // accepted or as ignored.
            var rejectedSignals = signals.Where(signal => signal.accepted is not true)
                                         .Select(tuple => tuple.signal);

            acceptedSignals.Subscribe(signal =>
            {
                logger.Write($"Accepted signal: {signal.Type} [{signal.Value}]", LogLevel.Info, StackLayer.NetLib);
            });

            rejectedSignals.Subscribe(signal =>
            {
                logger.Write($"Ignored signal: {signal.Type} [{signal.Value}]", LogLevel.Info, StackLayer.NetLib);
            });

            // Cases in order: off-hook (Value true) while an incoming call awaits a response
            // accepts it, ending the current call. On-hook (Value false) with ongoing calls calls
            // OffHook if an incoming call awaits a response, otherwise ends the call. Off-hook
            // with no ongoing calls starts one. Off-hook with ongoing calls and nothing incoming,
            // or on-hook with no calls, does nothing.
            acceptedSignals.Where(signal => signal.Type == SignalType.HookSwitch)
                           .Subscribe(signal =>
                           {
                               if (signal.Value && state.CurrentState.IncomingCall == IncomingCallState.AwaitingResponse)
                               {
                                   callStateController.AcceptIncomingCall(AcceptIncomingCallBehavior.EndCurrent, SignalSource.Device);

                                   return;
                               }

                               if (signal.Value is false && state.CurrentState.OngoingCalls > 0)
                               {
                                   if (state.CurrentState.IncomingCall == IncomingCallState.AwaitingResponse)
                                   {
                                       callStateController.OffHook();
                                   }
                                   else
                                   {
                                       callStateController.EndCall(SignalSource.Device);
                                   }
                               }

                               //off-hook, no current call -> start new
                               if (signal.Value && state.CurrentState.OngoingCalls == 0)
                               {
                                   callStateController.StartCall(SignalSource.Device);
                               }
                           });

            acceptedSignals.Where(signal => signal.Type == SignalType.PhoneMute)
                           .Subscribe(_ =>
                           {
                               callStateController.ToggleMute(SignalSource.Device);
                           });

            // Precedence: an incoming call awaiting a response is accepted with the current call
            // held; otherwise two or more ongoing calls are swapped; otherwise hold is toggled,
            // even when OngoingCalls is 0 or 1.
            acceptedSignals.Where(signal => signal.Type == SignalType.Flash)
                           .Subscribe(async _ =>
                           {
                               if (state.CurrentState.IncomingCall == IncomingCallState.AwaitingResponse)
                               {
                                   await callStateController.AcceptIncomingCall(AcceptIncomingCallBehavior.HoldCurrent, SignalSource.Device);

                                   return;
                               }

                               if (state.CurrentState.OngoingCalls > 1)
                               {
                                   await callStateController.SwapCalls();

                                   return;
                               }

                               await callStateController.ToggleHold(SignalSource.Device);
                           });

            // An accepted RejectCall with no incoming call awaiting a response has no effect
            // beyond the log line.
            acceptedSignals.Where(signal => signal.Type == SignalType.RejectCall)
                           .Subscribe(_ =>
                           {
                               /*
                               * If there is an incoming call and user/device does not hold, drop, or accept, this is a reject.
                               */
                               if (state.CurrentState.IncomingCall == IncomingCallState.AwaitingResponse)
                               {
                                   callStateController.RejectIncomingCall();
                               }
                           });
        }

        /// <summary>
        /// TakeUntil completes the stream when OnTeardown emits, which ends every subscription made
        /// in SetupSignalListeners; ShouldIgnore is evaluated at the moment each signal arrives,
        /// not when the router is set up.
        /// </summary>
        internal IObservable<(ICallControlSignal signal, bool accepted)> GetExtendedSignals()
        {
            return deviceSignals.Select(signal =>
                                        {
                                            var accepted = state.ShouldIgnore(signal) is false;

                                            return (signal, accepted);
                                        })
                                .TakeUntil(callStateController.OnTeardown);
        }
    }
}
