/*
 * Builds GNP operations from JSON definitions. Compile dispatches on the typeName property to one
 * factory per operation kind. Each factory reads command and subcommand ids, an optional address,
 * a byte converter (EmptyByteConverter when convert is absent) and a variable name ("return" when
 * absent), and passes the original JSON along. An unknown typeName yields null.
 */
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.Logging;
using RennoRo.Sdk.Properties.Compiler;
using RennoRo.Sdk.Properties.Converters;
using RennoRo.Sdk.Properties.Utilities;
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Gnp;

class GnpOperationCompiler : ICompiler<IOperation>
{
    /// <summary>
    /// JSON property whose value selects the factory in Compile.
    /// </summary>
    const string OperatorProperty = "typeName";

    readonly ICompiler<IByteConverter> converterCompiler;
    readonly IApiLogger logger;

    /// <summary>
    /// Only this constructor sets the logger; the other leaves it null, and GnpEvent then skips
    /// the warning when a payload fails to convert.
    /// </summary>
    public GnpOperationCompiler(IApiLogger logger) :
                this(ByteConverterCompiler.Instance) =>
        this.logger = logger;

    public GnpOperationCompiler(ICompiler<IByteConverter> converterCompiler) =>
        this.converterCompiler = converterCompiler;

    /// <summary>
    /// Each branch gets the same JSON as an object; gnpEvent alone goes through an instance method
    /// because it needs the logger.
    /// </summary>
    public IOperation Compile(JsonNode json) =>
        json.AsObject()[OperatorProperty].GetValue<string>() switch
        {
            "gnpRead" => CreateRead(json.AsObject(), this.converterCompiler),
            "gnpWrite" => CreateWrite(json.AsObject(), converterCompiler),
            "gnpEvent" => CreateEvent(json.AsObject(), converterCompiler),
            "gnpSendEvent" => CreateSendEvent(json.AsObject(), converterCompiler),
            _ => null
        };

    public static IOperation CreateRead(JsonObject json, ICompiler<IByteConverter> converterCompiler)
    {
        var subcommand = ReadSubcommand(json);
        // A missing address stays null, which later means the channel's default address and no
        // retry on NACK.
        var address = json.GetValueOrDefault("address", null)?.ToGnpAddress();
        // For reads, variableName is where the result is stored.
        var op = new GnpRead(subcommand,
                             address,
                             json.MapOrDefault("convert", conv => converterCompiler.Compile(conv), new EmptyByteConverter()),
                             json.GetValueOrDefault("variableName", "return").GetValue<string>(), json);

        // Optional request payload: the value named by inputName (default "return") is serialised
        // with its own converter and sent with the read.
        if (json.ContainsKey("requestConvert"))
        {
            var requestConvert = json["requestConvert"];
            var input = requestConvert["inputName"]?.GetValue<string>() ?? "return";

            op.RequestConvert = new RequestConvert(input, converterCompiler.Compile(requestConvert["convert"]), requestConvert);

        }

        return op;
    }

    public static IOperation CreateWrite(JsonObject json, ICompiler<IByteConverter> converterCompiler)
    {
        var subcommand = ReadSubcommand(json);
        var address = json.GetValueOrDefault("address", null)?.ToGnpAddress();

        // For writes, variableName is the context value serialised into the request, not a
        // destination.
        return new GnpWrite(subcommand,
                address,
                json.MapOrDefault("convert", conv => converterCompiler.Compile(conv), new EmptyByteConverter()),
                json.GetValueOrDefault("variableName", "return").GetValue<string>(), json);
    }

    GnpEvent CreateEvent(JsonObject json, ICompiler<IByteConverter> converterCompiler)
    {
        // Reads the ids as bytes directly, where ReadSubcommand reads ints and casts them.
        var subcommandId = json["subcommand"].GetValue<byte>();
        var command = Command.Get(json["command"].GetValue<byte>());
        var subcommand = command.GetSubcommand(subcommandId);
        var address = json.GetValueOrDefault("address", null)?.ToGnpAddress();

        // firstOnly defaults to false, so the event keeps emitting.
        return new GnpEvent(logger,
                            subcommand,
                            address,
                            json.GetValueOrDefault("firstOnly", false).GetValue<bool>(),
                            json.MapOrDefault("convert", conv => converterCompiler.Compile(conv), new EmptyByteConverter()),
                            json.GetValueOrDefault("variableName", "return").GetValue<string>(),
                            json.MapOrDefault("knownBadPayloadConverts", converts =>
                            {
                                // Each entry in the knownBadPayloadConverts array becomes a
                                // converter; an absent property gives an empty array.
                                return converterCompiler.CompileRange(converts.AsArray()).ToArray();
                            }, Array.Empty<IByteConverter>()),
                            json);
    }

    public static IOperation CreateSendEvent(JsonObject json, ICompiler<IByteConverter> converterCompiler)
    {
        var subcommand = ReadSubcommand(json);
        var address = json.GetValueOrDefault("address", null)?.ToGnpAddress();

        // As with writes, variableName here is the source value for the event payload.
        return new GnpSendEvent(subcommand,
                address,
                json.MapOrDefault("convert", conv => converterCompiler.Compile(conv), new EmptyByteConverter()),
                json.GetValueOrDefault("variableName", "return").GetValue<string>(), json);
    }

    /// <summary>
    /// Resolves the subcommand through its command: both ids are read as JSON integers and narrowed
    /// to bytes before lookup.
    /// </summary>
    static Subcommand ReadSubcommand(JsonObject json)
    {
        var commandId = (byte)json["command"].GetValue<int>();
        var subcommandId = (byte)json["subcommand"].GetValue<int>();
        var command = Command.Get(commandId);
        return command.GetSubcommand(subcommandId);
    }
}
