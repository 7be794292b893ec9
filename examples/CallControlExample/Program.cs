// Call control with the SDK: a call on the first attached device, then an incoming call that is answered on the device.
using System.Reactive.Linq;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Modules.EasyCallControl;

var sdk = Init.InitSdk(new Config(appId: "call-control-example", appName: "Call Control Example"));
await sdk.InitialScanComplete.FirstAsync();
var device = sdk.CurrentDevices.First();
Console.WriteLine($"Device: {device.Name}");

var callControl = await new EasyCallControlFactory(sdk).CreateSingleCallControl(device);
callControl.CallActive.Subscribe(active => Console.WriteLine($"Call active: {active}"));
callControl.MuteState.Subscribe(mute => Console.WriteLine($"Mute: {mute}"));
callControl.RingState.Subscribe(ringing => Console.WriteLine($"Ringing: {ringing}"));

await callControl.StartCall();
await callControl.Mute();
await callControl.Unmute();
await callControl.EndCall();

Console.WriteLine("Incoming call: answer it on the device");
var accepted = await callControl.SignalIncomingCall(ringTimeout: 30000);
Console.WriteLine(accepted ? "Accepted on the device" : "Not answered");
if (accepted) await callControl.EndCall();

await callControl.Teardown();
((IDisposable)sdk).Dispose();
