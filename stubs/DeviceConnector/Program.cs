// Stand-in for the Fenlario Device Connector, the native program that the SDK starts to reach USB and Bluetooth
// devices. It is no device simulator: it answers the SDK's messages from a devices file, nothing more.
// Frames go to stdout, logs to stderr. It ends when the SDK closes its stdin.
//
// The devices file is named by the environment variable FENLARIO_DEVICES_FILE (no variable or no file: no devices).
// It is read at start and again whenever it changes (write it to a temporary file and move it into place):
// {
//   "exitCode": 3,                        optional: the connector exits with this code (e.g. to test a crash)
//   "devices": [ {
//     "id": "T1", "name": "Headset", "serialNumber": "SN1", "vid": 2830, "pid": 1234,
//     "connection": "usb",                usb (default) | bluetooth-classic | bluetooth-le
//     "gnp": true, "callControl": false,  the device features in the attach event
//     "presses": [ "accept", "mute" ],    buttons pressed on the device, in order (see Calls below)
//     "callLockHeld": false,              true: another application holds the call lock, requests are refused
//     "descriptor": [ { "usagePage": 8, "usage": 23, "reportType": "output" } ],   HID items of the attach event
//     "values": { "08 02 03": "06 31 2E 30 2E 30 00" },   stored GNP values: "address command subcommand" -> bytes, hex
//     "events": [ "08 02 03" ],           stored values sent as an EVENT packet when they change
//     "child": { "name": "Headset", "serialNumber": "SN2", "pid": 1235, "values": { "04 02 03": "..." }, "events": [] }
//   } ]
// }
// At start it sends ready, one attach per device, then device-scan-complete. A device added to or removed from the
// file is attached or detached. A GNP READ is answered with the stored bytes, or NACKed (UNKNOWN_SUB_CMD) when none
// are stored; a WRITE stores them, in the file as well (under the device's values, or its child's for address 04) so
// that a later run reads them, and is ACKed. A child is a headset behind the device (a dongle), at address 04: it
// answers IDENT NAME, ID and PID from its name, serial number and pid, and its own values; the dongle answers the
// computer's DEVICE.ATTACH_EVENT with an ATTACH_EVENT when it has a child, and reports a child added to or removed from
// the file with ATTACH_EVENT or DETACH_EVENT.
// Call control: each call-control action (and request-call-lock, hid-output) is logged back as a log event
// "received ACTION DETAILS". The call lock is granted unless the file marks it held. A ring (signal-incoming-call) is
// accepted by the SDK's accept, or answered with call-rejected when its ringTimeoutMs passes. A HID device keeps its hook
// state (an accept press puts it off hook, an end press on hook) and echoes an off-hook LED output as the hook switch
// input only when the output changes that state.
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using RennoRo.Sdk.DeviceConnector.Protocol;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions.CallControl;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl;
using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.LanvaRen.DataTypes;

var connector = new StandInConnector(Environment.GetEnvironmentVariable("FENLARIO_DEVICES_FILE"));
return await connector.Run();

sealed class StandInConnector(string? path)
{
	const byte ChildAddress = 4;
	static readonly JsonSerializerOptions FileOptions = new(JsonSerializerDefaults.Web)
	{
		Converters = { new JsonStringEnumConverter(JsonNamingPolicy.KebabCaseLower) }
	};

	readonly StreamDeviceConnectorEndPort port = new();
	readonly object stateLock = new();
	readonly Dictionary<string, LiveDevice> devices = new();
	DateTime fileStamp;

	public async Task<int> Run()
	{
		var file = ReadFile() ?? new DevicesFile();
		await Send(new EventReady { Version = "1.0.0", Features = new ProtocolFeatureRegistry { Gnp = new GnpFeatureConfiguration() } });
		await Apply(file);
		await Send(new EventDeviceScanComplete());
		_ = Task.Run(WatchFile);

		while (true)
		{
			ActionBase action;
			try
			{
				action = await port.Read();
			}
			catch (OtherEndClosedStreamException)
			{
				return 0;
			}

			if (action is ActionGnpOutput { CommandData: not null } output) await Answer(output.TransportId!, Packet.Read(output.CommandData));
			else if (!await AnswerCallControl(action)) Console.Error.WriteLine($"stand-in connector: {action.Action}");
		}
	}

	DevicesFile? ReadFile()
	{
		if (path is null || !File.Exists(path)) return null;
		try
		{
			var stamp = File.GetLastWriteTimeUtc(path);
			var file = JsonSerializer.Deserialize<DevicesFile>(File.ReadAllText(path), FileOptions);
			fileStamp = stamp;
			return file;
		}
		catch (Exception e) when (e is IOException or JsonException)
		{
			Console.Error.WriteLine($"stand-in connector: cannot read {path}: {e.Message}");
			return null;
		}
	}

	async Task WatchFile()
	{
		while (true)
		{
			await Task.Delay(100);
			if (path is null || !File.Exists(path) || File.GetLastWriteTimeUtc(path) == fileStamp) continue;
			if (ReadFile() is { } file) await Apply(file);
		}
	}

	/// <summary>Attaches new devices, detaches removed ones, and reports changed children and event values.</summary>
	async Task Apply(DevicesFile file)
	{
		if (file.ExitCode is { } exitCode) Environment.Exit(exitCode);

		var messages = new List<EventBase>();
		var packets = new List<(string, Packet)>();
		lock (stateLock)
		{
			foreach (var gone in devices.Keys.Except(file.Devices.Select(d => d.Id)).ToList())
			{
				messages.Add(new EventDetach { Id = gone, SerialNumber = devices[gone].Spec.SerialNumber });
				devices.Remove(gone);
			}

			foreach (var spec in file.Devices)
			{
				if (!devices.TryGetValue(spec.Id, out var device))
				{
					devices[spec.Id] = device = new LiveDevice(spec);
					messages.Add(Attach(spec));
					messages.AddRange(device.Calls.Press(spec, spec.Presses));
					continue;
				}

				if ((device.Spec.Child is null) != (spec.Child is null))
					packets.Add((spec.Id, DeviceEvent(Address.Base, spec.Child is null ? DeviceSubcommand.DetachEvent : DeviceSubcommand.AttachEvent, [])));
				packets.AddRange(device.Update(spec).Select(packet => (spec.Id, packet)));
				messages.AddRange(device.Calls.Press(spec, spec.Presses));
			}
		}

		foreach (var message in messages) await Send(message);
		foreach (var (id, packet) in packets) await SendPacket(id, packet);
	}

	/// <summary>Logs a call-control action back to the SDK as a log event ("received ACTION DETAILS"), and answers it.</summary>
	async Task<bool> AnswerCallControl(ActionBase action)
	{
		var (id, details) = action switch
		{
			ActionRequestCallLock a => (a.TransportId, ""),
			ActionReleaseCallLock a => (a.TransportId, ""),
			ActionHidOutput a => (a.Id, $"{a.UsagePage:X2} {a.Usage:X2} {a.Value.FirstOrDefault()}"),
			StartCallAction a => (a.TransportId, a.CallId),
			EndCallAction a => (a.TransportId, a.CallId),
			HoldAction a => (a.TransportId, a.CallId),
			ResumeAction a => (a.TransportId, a.CallId),
			SignalIncomingCallAction a => (a.TransportId, a.CallId),
			AcceptIncomingCallAction a => (a.TransportId, a.CallId),
			RejectIncomingCallAction a => (a.TransportId, a.CallId),
			MuteAction a => (a.TransportId, ""),
			UnmuteAction a => (a.TransportId, ""),
			_ => (null, null)
		};
		if (id is null) return false;

		List<EventBase> answers = [new EventLog { Message = $"received {action.Action} {details}".TrimEnd(), Level = "info" }];
		lock (stateLock)
		{
			if (devices.TryGetValue(id, out var device)) answers.AddRange(device.Calls.Answer(device.Spec, action));
		}

		foreach (var answer in answers) await Send(answer);
		if (action is SignalIncomingCallAction { RingTimeoutMs: > 0 } ring) _ = RingTimeout(id, ring.CallId!, ring.RingTimeoutMs);
		return true;
	}

	/// <summary>A ring that nobody answers in time is rejected by the device.</summary>
	async Task RingTimeout(string id, string callId, int timeoutMs)
	{
		await Task.Delay(timeoutMs);
		List<EventBase> rejected;
		lock (stateLock)
		{
			rejected = devices.TryGetValue(id, out var device) ? device.Calls.TimeOut(callId) : [];
		}

		foreach (var message in rejected) await Send(message);
	}

	static EventAttach Attach(DeviceSpec spec) => new()
	{
		TransportId  = spec.Id,
		SerialNumber = spec.SerialNumber,
		Vid          = spec.Vid,
		Pid          = spec.Pid,
		Name         = spec.Name,
		Descriptor   = spec.Descriptor,
		Connection   = new Connection { Type = spec.Connection },
		Features     = new DeviceFeatureRegistry
		{
			Gnp         = spec.Gnp ? new GnpFeatureConfiguration() : null,
			CallControl = spec.CallControl ? new CallControlFeatureConfiguration() : null
		}
	};

	async Task Answer(string transportId, Packet request)
	{
		Packet? answer;
		List<Packet> events = [];
		lock (stateLock)
		{
			if (!devices.TryGetValue(transportId, out var device)) return;
			var key = Key(request.Destination, request.Subcommand);
			answer = request.Type switch
			{
				PacketType.Read => device.Read(key) is { } value ? request.CreateReply(new Raw(value)) : Nack(request),
				PacketType.Write => Write(device, key, request, events),
				PacketType.Event when request.Subcommand == DeviceSubcommand.AttachEvent && device.Spec.Child is not null
					=> DeviceEvent(Address.Base, DeviceSubcommand.AttachEvent, []),
				_ => null
			};
		}

		if (answer is not null) await SendPacket(transportId, answer);
		foreach (var packet in events) await SendPacket(transportId, packet);
	}

	Packet Write(LiveDevice device, string key, Packet request, List<Packet> events)
	{
		var value = request.Data.GetBytes();
		events.AddRange(device.Write(key, value));
		Store(device.Spec.Id, key, value);
		return request.Ack();
	}

	/// <summary>
	/// Stores a written value in the devices file as well (in the child's values for its address), so that a later run
	/// reads it; the rest of the file stays. A change of the file that is not yet read is still read after it.
	/// </summary>
	void Store(string id, string key, byte[] value)
	{
		if (path is null || !File.Exists(path)) return;
		var upToDate = File.GetLastWriteTimeUtc(path) == fileStamp;
		var file = JsonNode.Parse(File.ReadAllText(path))!;
		if (file["devices"]?.AsArray().FirstOrDefault(d => (string?)d?["id"] == id) is not { } device) return;
		var owner = key.StartsWith($"{ChildAddress:X2} ") && device["child"] is JsonObject child ? child : device;
		var values = (owner["values"] ??= new JsonObject()).AsObject();
		values[values.Select(v => v.Key).FirstOrDefault(k => Normalize(k) == key) ?? key] = Normalize(Convert.ToHexString(value));
		File.WriteAllText(path + ".tmp", file.ToJsonString());
		File.Move(path + ".tmp", path, true);
		if (upToDate) fileStamp = File.GetLastWriteTimeUtc(path);
	}

	static Packet Nack(Packet request) => request.Nack(NackSubcommand.UnknownSubCmd);

	static Packet DeviceEvent(Address source, Subcommand subcommand, byte[] data)
		=> new(Address.Pc, source, PacketId.EventId, PacketType.Event, subcommand, new Raw(data));

	static string Key(Address address, Subcommand subcommand) => $"{address.Id:X2} {subcommand.Command.Id:X2} {subcommand.Id:X2}";

	static string Normalize(string key) => string.Join(" ", Convert.FromHexString(key.Replace(" ", "")).Select(b => b.ToString("X2")));

	Task SendPacket(string transportId, Packet packet) => Send(new EventGnpInput { TransportId = transportId, CommandData = packet.GetBytes() });

	Task Send(EventBase message) => port.Write(message);

	/// <summary>A device's stored values: those of the file, overridden by the SDK's writes until the file changes them.</summary>
	sealed class LiveDevice
	{
		readonly Dictionary<string, byte[]> written = new();
		Dictionary<string, byte[]> fileValues;

		public LiveDevice(DeviceSpec spec)
		{
			Spec = spec;
			fileValues = FileValues(spec);
			Calls = new Calls(spec.Id);
		}

		public DeviceSpec Spec { get; private set; }

		public Calls Calls { get; }

		public byte[]? Read(string key) => written.TryGetValue(key, out var value) || fileValues.TryGetValue(key, out value) ? value : null;

		public IEnumerable<Packet> Write(string key, byte[] value)
		{
			var before = Read(key);
			written[key] = value;
			return EventsFor([key], key => before);
		}

		public List<Packet> Update(DeviceSpec spec)
		{
			var keys = EventKeys(spec);
			var before = keys.ToDictionary(key => key, Read);
			var newValues = FileValues(spec);
			foreach (var key in newValues.Keys.Union(fileValues.Keys))
				if (!(newValues.TryGetValue(key, out var a) && fileValues.TryGetValue(key, out var b) && a.SequenceEqual(b)))
					written.Remove(key);
			fileValues = newValues;
			Spec = spec;
			return EventsFor(keys, key => before[key]).ToList();
		}

		IEnumerable<Packet> EventsFor(IEnumerable<string> keys, Func<string, byte[]?> before)
		{
			var eventKeys = EventKeys(Spec);
			foreach (var key in keys.Where(eventKeys.Contains))
			{
				if (Read(key) is not { } value || before(key) is { } old && old.SequenceEqual(value)) continue;
				var bytes = Convert.FromHexString(key.Replace(" ", ""));
				yield return DeviceEvent(Address.Get(bytes[0]), Subcommand.Get(bytes[1], bytes[2]), value);
			}
		}

		static HashSet<string> EventKeys(DeviceSpec spec)
			=> spec.Events.Concat(spec.Child?.Events ?? []).Select(Normalize).ToHashSet();

		static Dictionary<string, byte[]> FileValues(DeviceSpec spec)
		{
			var values = spec.Values.ToDictionary(v => Normalize(v.Key), v => Hex(v.Value));
			if (spec.Child is { } child)
			{
				var address = Address.Get(ChildAddress);
				values[Key(address, IdentSubcommand.DeviceName)] = new Utf8String(child.Name).GetBytes();
				values[Key(address, IdentSubcommand.SerialNumber)] = new Utf8String(child.SerialNumber).GetBytes();
				values[Key(address, IdentSubcommand.Pid)] = [(byte)(child.Pid >> 8), (byte)child.Pid];
				foreach (var (key, value) in child.Values) values[Normalize(key)] = Hex(value);
			}

			return values;
		}

		static byte[] Hex(string value) => Convert.FromHexString(value.Replace(" ", ""));
	}
}

/// <summary>
/// Call control of a device: its calls as the SDK started, held, ended or accepted them, its ring, and the buttons that
/// the file presses ("presses": accept, reject, end, mute, hold, resume, in order; each press counts once). A device with
/// the callControl feature answers in call-control events, any other in HID input on the telephony page (accept: hook
/// switch on, end: hook switch off, reject: drop, mute: phone mute, hold and resume: flash). A press that has nothing to
/// act on (accept or reject with no ring, end or hold with no call...) waits until it has.
/// </summary>
sealed class Calls(string id)
{
	const int LedPage = 0x08, OffHookLed = 0x17, RingLed = 0x18;
	const int TelephonyPage = 0x0B, HookSwitch = 0x20, Flash = 0x21, Drop = 0x26, PhoneMute = 0x2F, Ringer = 0x9E;

	readonly List<string> calls = [];
	readonly HashSet<string> held = [];
	readonly Queue<string> presses = new();
	int pressesRead;
	string? ringing;
	bool muted, offHook;

	string? Active => calls.LastOrDefault(call => !held.Contains(call));

	/// <summary>Takes the presses that are new in the file (if given), and applies those that can be.</summary>
	public List<EventBase> Press(DeviceSpec spec, List<string>? filePresses = null)
	{
		foreach (var press in filePresses?.Skip(pressesRead) ?? []) presses.Enqueue(press);
		pressesRead = filePresses?.Count ?? pressesRead;
		var events = new List<EventBase>();
		while (presses.TryPeek(out var press) && (spec.CallControl ? PressNative(press) : PressHid(press)) is { } pressed)
		{
			presses.Dequeue();
			events.AddRange(pressed);
		}

		return events;
	}

	public List<EventBase> Answer(DeviceSpec spec, ActionBase action)
	{
		List<EventBase> answers = [];
		switch (action)
		{
			case ActionRequestCallLock:
				answers.Add(new EventResponseCallLock { TransportId = id, Acquired = !spec.CallLockHeld });
				break;
			case ActionHidOutput { UsagePage: LedPage, Usage: OffHookLed } output when (output.Value.FirstOrDefault() != 0) != offHook:
				answers.AddRange(Hook(!offHook));
				break;
			case ActionHidOutput { UsagePage: LedPage, Usage: RingLed } or ActionHidOutput { UsagePage: TelephonyPage, Usage: Ringer }:
				ringing = ((ActionHidOutput)action).Value.FirstOrDefault() != 0 ? "ring" : null;
				break;
			case StartCallAction start:
				calls.Add(start.CallId!);
				break;
			case EndCallAction end:
				calls.Remove(end.CallId!);
				held.Remove(end.CallId!);
				break;
			case HoldAction hold:
				held.Add(hold.CallId!);
				break;
			case ResumeAction resume:
				held.Remove(resume.CallId!);
				break;
			case SignalIncomingCallAction signal:
				ringing = signal.CallId;
				break;
			case AcceptIncomingCallAction accept when accept.CallId == ringing:
				Accept();
				break;
			case RejectIncomingCallAction reject when reject.CallId == ringing:
				ringing = null;
				break;
			case MuteAction or UnmuteAction:
				muted = action is MuteAction;
				break;
		}

		answers.AddRange(Press(spec));
		return answers;
	}

	public List<EventBase> TimeOut(string callId) => ringing == callId ? Reject() : [];

	List<EventBase> Accept()
	{
		var call = ringing!;
		ringing = null;
		calls.Add(call);
		return [new CallAcceptedEvent { TransportId = id, CallId = call }];
	}

	List<EventBase> Reject()
	{
		var call = ringing!;
		ringing = null;
		return [new CallRejectedEvent { TransportId = id, CallId = call }];
	}

	List<EventBase>? PressNative(string button) => button switch
	{
		"accept" when ringing is not null => Accept(),
		"reject" when ringing is not null => Reject(),
		"end" when Active is { } call => [new EndCallRequestedEvent { TransportId = id, CallId = call }],
		"hold" when Active is { } call => [new HoldRequestedEvent { TransportId = id, CallId = call }],
		"resume" when calls.FirstOrDefault(held.Contains) is { } call => [new ResumeRequestedEvent { TransportId = id, CallId = call }],
		"mute" => [new MuteEvent { TransportId = id, IsMuted = muted = !muted }],
		_ => null
	};

	List<EventBase>? PressHid(string button) => button switch
	{
		"accept" when ringing is not null => Hook(true),
		"reject" when ringing is not null => [HidInput(Drop, 1)],
		"end" => Hook(false),
		"mute" => [HidInput(PhoneMute, 1)],
		"hold" or "resume" => [HidInput(Flash, 1)],
		_ => null
	};

	/// <summary>The hook switch input, sent only by a press or by an off-hook output that changes the hook state.</summary>
	List<EventBase> Hook(bool off)
	{
		offHook = off;
		return [HidInput(HookSwitch, (byte)(off ? 1 : 0))];
	}

	EventHidInput HidInput(int usage, byte value) => new() { Id = id, UsagePage = TelephonyPage, Usage = usage, Value = [value] };
}

sealed class DevicesFile
{
	public int? ExitCode { get; set; }
	public List<DeviceSpec> Devices { get; set; } = [];
}

class ChildSpec
{
	public string Name { get; set; } = "";
	public string SerialNumber { get; set; } = "";
	public int Pid { get; set; }
	public Dictionary<string, string> Values { get; set; } = new();
	public List<string> Events { get; set; } = [];
}

sealed class DeviceSpec : ChildSpec
{
	public string Id { get; set; } = "";
	public int Vid { get; set; }
	public ConnectionType Connection { get; set; }
	public bool Gnp { get; set; }
	public bool CallControl { get; set; }
	public bool CallLockHeld { get; set; }
	public List<string> Presses { get; set; } = [];
	public List<HidUsage> Descriptor { get; set; } = [];
	public ChildSpec? Child { get; set; }
}
