using System.Text;
using RennoRo.Sdk.DeviceConnector.Protocol;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;

namespace Tests.Protocols;

public class ConnectorMessageTests
{
	[Fact]
	public async Task ActionsWrittenByTheSdkCarryTagCamelCaseAndBase64()
	{
		var wire = new MemoryStream();
		using (var sdk = new StreamSdkEndPort(Stream.Null, wire))
			await sdk.Write(new ActionGnpOutput { TransportId = "T1", CommandData = [1, 2, 3] });

		var frame = wire.ToArray();
		Assert.Equal(frame.Length - 4, BitConverter.ToInt32(frame, 0));
		var json = Encoding.UTF8.GetString(frame, 4, frame.Length - 4);
		Assert.Contains("\"action\":\"gnp-output\"", json);
		Assert.Contains("\"id\":\"T1\"", json);
		Assert.Contains("\"commandData\":\"AQID\"", json);

		wire.Position = 0;
		using var connector = new StreamDeviceConnectorEndPort(wire, Stream.Null);
		var action = Assert.IsType<ActionGnpOutput>(await connector.Read());
		Assert.Equal(new byte[] { 1, 2, 3 }, action.CommandData);
	}
}
