/*
 * One phone call with a fixed CallId. Of its commands, only SignalIncomingCall is asynchronous and
 * resolves to a bool, and the call is disposable.
 */
using System;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl;

internal interface IPhoneCall : IDisposable
{
    string CallId { get; }
    void StartCall();
    void EndCall();
    Task<bool> SignalIncomingCall(int ringTimeout);
    void RejectIncomingCall();
    void Mute();
    void Unmute();
}
