/*
 * Compiles HID operation definitions: the typeName property selects a factory, and only
 * hidInputReport is registered, producing a HidEventOperation.
 */
using RennoRo.Sdk.Comm.Hid;
using RennoRo.Sdk.Properties.Compiler;
using RennoRo.Sdk.Properties.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Hid;

class HidOperationCompiler : SwitchCompiler<IOperation>
{
    static ICompiler<IOperation> lazyInstance;
    public HidOperationCompiler(ICompiler<IByteConverter> converterCompiler) : base(compilers: new Dictionary<string, Func<JsonNode, IOperation>>
    {
        ["hidInputReport"] = json => CreateHidInputReport((JsonObject)json, converterCompiler)
    }, "typeName")
    {

    }

    /// <summary>
    /// Pairs the single usage id with every page in usagePages; usage 5 with pages [1, 12] gives
    /// Usage.Get(1, 5) and Usage.Get(12, 5).
    /// </summary>
    public static IOperation CreateHidInputReport(JsonObject json, ICompiler<IByteConverter> converterCompiler)
    {
        var usage = json["usage"].AsInt(json);
        var usages = json["usagePages"].AsArray()
                                       .Select(page => Usage.Get(page.AsInt(json), usage))
                                       .ToArray();

        // A missing convert falls back to EmptyByteConverter, and a missing variableName to
        // "return".
        return new HidEventOperation(usages,
                                     json.MapOrDefault("convert", conv => converterCompiler.Compile(conv), new Converters.EmptyByteConverter()),
                                     json.GetValueOrDefault("variableName", "return").GetValue<string>());
    }
    /// <summary>
    /// Built on first access with the shared byte converter compiler, then reused.
    /// </summary>
    public static ICompiler<IOperation> Instance => lazyInstance ??= new HidOperationCompiler(ByteConverterCompiler.Instance);
}
