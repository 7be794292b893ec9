/*
 * Checks that the device connector protocol carries typed messages from one end port to the other.
 * Each port takes a stream to read from and a stream to write to. The tests write through one port
 * and read through the other, either over an anonymous pipe or over a MemoryStream whose bytes are
 * also checked. A frame is a four-byte length followed by UTF-8 JSON. The last test checks that
 * SingleOrArrayConverter writes and reads a single byte as one JSON number.
 */
using System.IO.Pipes;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using RennoRo.Sdk.DeviceConnector.Protocol;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using RennoRo.Sdk.DeviceConnector.Protocol.Serializer;

namespace Tests.Protocols;

public class ConnectorMessageTests
{
	[Fact]
	public async Task EventsWrittenByTheConnectorAreReadByTheSdkOverAPipe()
	{
		// The server end only writes and the client end, opened on the server's handle, only
		// reads, so data flows one way from connector to SDK; the directions each test leaves
		// unused get Stream.Null.
		using var pipe = new AnonymousPipeServerStream(PipeDirection.Out);
		using var reading = new AnonymousPipeClientStream(PipeDirection.In, pipe.ClientSafePipeHandle);
		using var connector = new StreamDeviceConnectorEndPort(Stream.Null, pipe);
		using var sdk = new StreamSdkEndPort(reading, Stream.Null);

		await connector.Write(new EventAttach { TransportId = "T1", SerialNumber = "S1", Vid = 0x0B0E, Pid = 0x2456, Name = "Headset" });
		await connector.Write(new EventGnpInput { TransportId = "T1", CommandData = [4, 0, 7] });

		// Both events share one pipe, so they must come out in the order they were written.
		var attach = Assert.IsType<EventAttach>(await sdk.Read());
		Assert.Equal(("T1", "S1", 0x2456, "Headset"), (attach.TransportId, attach.SerialNumber, attach.Pid, attach.Name));
		var input = Assert.IsType<EventGnpInput>(await sdk.Read());
		Assert.Equal(new byte[] { 4, 0, 7 }, input.CommandData);
	}

	[Fact]
	public async Task ActionsWrittenByTheSdkCarryTagCamelCaseAndBase64()
	{
		var wire = new MemoryStream();
		using (var sdk = new StreamSdkEndPort(Stream.Null, wire))
			await sdk.Write(new ActionGnpOutput { TransportId = "T1", CommandData = [1, 2, 3] });

		var frame = wire.ToArray();
		// The first four bytes are the payload length as an Int32 in machine byte order, so they
		// must equal the frame size minus that prefix.
		Assert.Equal(frame.Length - 4, BitConverter.ToInt32(frame, 0));
		var json = Encoding.UTF8.GetString(frame, 4, frame.Length - 4);
		Assert.Contains("\"action\":\"gnp-output\"", json);
		Assert.Contains("\"id\":\"T1\"", json);
		// TransportId goes out as "id", and the bytes 1, 2, 3 form 24 bits that Base64 writes as
		// "AQID".
		Assert.Contains("\"commandData\":\"AQID\"", json);

		// Rewinding lets the connector port read the same frame from its first byte.
		wire.Position = 0;
		using var connector = new StreamDeviceConnectorEndPort(wire, Stream.Null);
		var action = Assert.IsType<ActionGnpOutput>(await connector.Read());
		Assert.Equal(new byte[] { 1, 2, 3 }, action.CommandData);
	}

	private sealed class ByteField
	{
		[JsonConverter(typeof(SingleOrArrayConverter))]
		public byte Value { get; set; }
	}

	[Fact]
	public void AByteFieldIsWrittenAndReadAsOneNumber()
	{
		// The byte must come out as a bare 7, not as an array, and read back as 7.
		var json = JsonSerializer.Serialize(new ByteField { Value = 7 });

		Assert.Equal("{\"Value\":7}", json);
		Assert.Equal(7, JsonSerializer.Deserialize<ByteField>(json)!.Value);
	}
}
