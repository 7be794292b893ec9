/*
 * PropertyFixture starts one SDK over a StandInDevices file holding one headset, waits for the
 * first scan and keeps that device and a PropertyModule for all tests of the class. Tests build
 * properties either from the built-in factory or from a definition document written to a temporary
 * file. They read values, write them in transactions and watch the battery event. They also check
 * refused values and unknown names, execute an action, and run definition steps that compute a
 * result from values read. The fixture is shared, so tests that change the device restore the
 * values other tests read.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text.Json.Nodes;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Properties;
using RennoRo.Sdk.Properties.Validation;
using Tests.Sdk;
using static Tests.Sdk.StandInDevices;

namespace Tests.Properties;

/// <summary>One SDK with the stand-in connector and one GNP headset (address 08), whose battery level is an event.</summary>
public sealed class PropertyFixture : IDisposable
{
	public PropertyFixture()
	{
		// The devices file is created before the SDK starts, so its first scan already sees the
		// headset.
		File = new StandInDevices(Headset(battery: "4D"));
		Api = StartSdk();
		// Constructors cannot await, so the fixture blocks here up to 30 seconds and fails with a
		// timeout if the scan never completes.
		Api.InitialScanComplete.FirstAsync().Timeout(TimeSpan.FromSeconds(30)).Wait();
		// Single throws unless exactly one current device has serial number PR1.
		Device = Api.CurrentDevices.Single(d => d.SerialNumber == "PR1");
		Module = new PropertyModule(Api);
	}

	/// <summary>IDENT.TYPE and VERSION, CONFIG.RINGER_VOLUME 5 and STATUS.HS_BATTERY; CONFIG.FACTORY_DEFAULT is unset.</summary>
	internal static object Headset(string battery) => new
	{
		id = "P1", name = "Device PR1", serialNumber = "PR1", vid = Vid, pid = 0x0700, gnp = true,
		values = new Dictionary<string, string> { ["08 02 02"] = "0002", ["08 02 03"] = Text("1.2.3"), ["08 13 03"] = "05", ["08 12 02"] = battery },
		events = new[] { "08 12 02" },
	};

	/// <summary>
	/// Tests write new device lists through this file to change values that the SDK reads.
	/// </summary>
	internal StandInDevices File { get; }
	public IApi Api { get; }
	public IDevice Device { get; }
	public PropertyModule Module { get; }

	public void Dispose()
	{
		((IDisposable)Api).Dispose();
		// The SDK is disposed before the devices file it reads.
		File.Dispose();
	}
}

[Collection("DeviceConnector")]
public class PropertyTests(PropertyFixture sdk) : IClassFixture<PropertyFixture>
{
	/// <summary>
	/// Two awaits: one creates the built-in property factory, the other creates the properties for
	/// the named entries on the device.
	/// </summary>
	private async Task<IDeviceProperties> BuiltIn(params string[] names) =>
		await (await sdk.Module.CreatePropertyFactory()).CreateProperties(sdk.Device, names);

	private async Task<IDeviceProperties> FromFile(string document, params string[] names)
	{
		var path = Path.GetTempFileName();
		try
		{
			System.IO.File.WriteAllText(path, document);
			// The awaited return completes loading before the finally block deletes the temporary
			// file; returning the task unawaited would let the file vanish first.
			return await (await sdk.Module.CreatePropertyFactoryFromFile(path)).CreateProperties(sdk.Device, names);
		}
		finally
		{
			System.IO.File.Delete(path);
		}
	}

	[Fact]
	public async Task GetReadsTheDevicesValue()
	{
		var properties = await BuiltIn("ringerVolume", "firmwareVersion");

		Assert.Equal("5", (await properties["ringerVolume"].Get()).ToString());
		Assert.Equal("1.2.3", (await properties["firmwareVersion"].Get()).ToString());
	}

	[Fact]
	public async Task SetThenGetGivesTheValueSet()
	{
		var properties = await BuiltIn("ringerVolume");
		var transaction = properties.StartTransaction();
		transaction.Set("ringerVolume", new IntegerPropertyValue(9));
		await transaction.Commit();

		Assert.Equal("9", (await properties["ringerVolume"].Get()).ToString());

		// Volume 5 is written back because other tests in the shared fixture expect it.
		transaction = properties.StartTransaction();
		transaction.Set("ringerVolume", new IntegerPropertyValue(5));
		await transaction.Commit();
	}

	[Fact]
	public async Task WatchReceivesTheValueThatChangesOnTheDevice()
	{
		var battery = (await BuiltIn("headsetBattery"))["headsetBattery"];
		Assert.True(battery.IsWatchable);
		Assert.False((await BuiltIn("ringerVolume"))["ringerVolume"].IsWatchable);

		// The watch is subscribed before the file changes, and Timeout fails the test after 10
		// seconds without a value.
		var next = battery.Watch.FirstAsync().Timeout(TimeSpan.FromSeconds(10)).ToTask();
		// The test expects the written battery value to arrive on the watch as the reading "50".
		sdk.File.Write([PropertyFixture.Headset(battery: "32")]);
		try
		{
			Assert.Equal("50", (await next).ToString());
		}
		finally
		{
			// Other tests read the battery: wait until the stand-in reports it back.
			var restored = battery.Watch.FirstAsync().Timeout(TimeSpan.FromSeconds(10)).ToTask();
			// The original battery value is written back even when the assertion fails, and the
			// wait ensures the SDK reports it before the next test runs.
			sdk.File.Write([PropertyFixture.Headset(battery: "4D")]);
			await restored;
		}
	}

	[Fact]
	public async Task ValueOutsideTheSchemaIsRefusedAndNotWritten()
	{
		var properties = await BuiltIn("ringerVolume");
		var transaction = properties.StartTransaction();

		// Set validates at once and throws before anything is committed; 300 breaks only the
		// maximum of the schema, so exactly one constraint is reported.
		var refused = Assert.Throws<PropertyValueValidationException>(() => transaction.Set("ringerVolume", new IntegerPropertyValue(300)));
		Assert.IsType<MaximumConstraint>(Assert.Single(refused.Error.Constraints));
		var wrongType = Assert.Throws<PropertyValueValidationException>(() => transaction.Set("ringerVolume", new StringPropertyValue("loud")));
		Assert.Equal("Value should be of type integer", Assert.Single(wrongType.Error.Constraints).ToString());

		// Both refused values were kept out of the transaction, so committing it leaves volume 5
		// on the device.
		await transaction.Commit();
		Assert.Equal("5", (await properties["ringerVolume"].Get()).ToString());
	}

	[Fact]
	public async Task UnknownPropertyNameFailsWithItsName()
	{
		// Declaring properties fails as a whole when one name is unknown, and the message quotes
		// that name.
		var error = await Assert.ThrowsAsync<PropertyDeclarationException>(() => BuiltIn("ringerVolume", "noSuchProperty"));
		Assert.Contains("'noSuchProperty'", error.Message);
	}

	/// <summary>The definition file adds a read of CONFIG.FACTORY_DEFAULT, which the stand-in has only once it is written.</summary>
	[Fact]
	public async Task ExecuteWritesTheActionAndDefinitionsComeFromAFile()
	{
		// The document has a comment and a trailing comma, and the file loader must accept both
		// for this test to pass.
		var properties = await FromFile("""
			{ "properties": {
			    // what the built-in factoryDefault writes
			    "factoryDefaultWritten": { "get": [ { "typeName": "gnpRead", "command": 19, "subcommand": 17 } ] },
			} }
			""", "factoryDefaultWritten");
		// Before the action is executed, the device holds no value there and the read fails.
		await Assert.ThrowsAnyAsync<Exception>(() => properties["factoryDefaultWritten"].Get());

		var transaction = (await BuiltIn("factoryDefault")).StartTransaction();
		transaction.Execute("factoryDefault");
		await transaction.Commit();

		// After the action is executed the read succeeds, and the read value prints as an empty
		// object.
		Assert.Equal("{}", (await properties["factoryDefaultWritten"].Get()).ToString());
	}

	/// <summary>Volume 5 and battery 77 (0b1001101): they differ, so battery is picked; volume goes into its bits 4 to 7, giving 93.</summary>
	[Fact]
	public async Task NonDeviceOperationsWorkOnTheValuesRead()
	{
		// After 93 is computed, intToString gives "93" and stringToInt gives back 93. Concat
		// appends "93" to version "1.2.3", giving "1.2.393". Because "same" is false, assignIf
		// picks that joined string over the number. The wait and empty steps leave every variable
		// as it is, and assign copies the joined string to return.
		var properties = await FromFile("""
			{ "properties": { "summary": {
			  "get": [
			    { "typeName": "gnpRead", "command": 19, "subcommand": 3, "convert": { "typeName": "integer" }, "variableName": "volume" },
			    { "typeName": "gnpRead", "command": 18, "subcommand": 2, "convert": { "typeName": "integer" }, "variableName": "battery" },
			    { "typeName": "gnpRead", "command": 2, "subcommand": 3, "convert": { "typeName": "utf8String" }, "variableName": "version" },
			    { "typeName": "equals", "compare": "volume", "compareTo": "battery", "output": "same" },
			    { "typeName": "notEquals", "compare": "volume", "compareTo": "battery", "output": "differs" },
			    { "typeName": "assignIf", "condition": "differs", "then": "battery", "else": "volume", "output": "picked" },
			    { "typeName": "bitmaskInsert", "value": "volume", "into": "picked", "target": "masked", "bitCount": 4, "offset": 4 },
			    { "typeName": "intToString", "input": "masked", "output": "text" },
			    { "typeName": "stringToInt", "input": "text", "output": "number" },
			    { "typeName": "concat", "first": "version", "second": "text", "output": "joined" },
			    { "typeName": "assignIf", "condition": "same", "then": "number", "else": "joined", "output": "result" },
			    { "typeName": "wait", "timeMs": 10 },
			    { "typeName": "empty" },
			    { "typeName": "assign", "from": "result", "to": "return" }
			  ] } } }
			""", "summary");

		Assert.Equal("1.2.393", (await properties["summary"].Get()).ToString());
	}

	/// <summary>Concat of the set value with itself merges an object whose keys hold null, and appends arrays holding null.</summary>
	[Fact]
	public async Task ConcatTakesNullsInObjectsAndArrays()
	{
		var properties = await FromFile("""
			{ "properties": { "twice": { "set": [ { "typeName": "concat", "first": "return", "second": "return", "output": "twice" } ] } } }
			""", "twice");

		// An object with a null key and a nested null array, then a bare array of null. The test
		// passes if each commit completes without throwing.
		foreach (var value in new[] { """{ "a": null, "list": [ null ] }""", "[ null ]" })
		{
			var transaction = properties.StartTransaction();
			transaction.Set("twice", new JsonPropertyValue(JsonNode.Parse(value)!));
			await transaction.Commit();
		}
	}
}
