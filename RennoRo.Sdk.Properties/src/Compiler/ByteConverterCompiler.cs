using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using RennoRo.Sdk.Properties.Converters;

namespace RennoRo.Sdk.Properties.Compiler;

/// <summary>
/// Compiles a "convert" object by its "typeName": "empty", "integer" (with "size" in bytes,
/// default 1), "boolean" or "utf8String".
/// </summary>
public static class ByteConverterCompiler
{
    public static ICompiler<IByteConverter> Instance { get; } = new JoinedCompiler<IByteConverter>(
        new SwitchCompiler<IByteConverter>(new Dictionary<string, Func<JsonNode, IByteConverter>>
        {
            ["empty"] = _ => new EmptyByteConverter(),
            ["integer"] = json => new IntegerByteConverter(json["size"]?.AsInt(json) ?? 1),
            ["boolean"] = _ => new BooleanByteConverter(),
            ["utf8String"] = _ => new Utf8StringByteConverter(),
        }, "typeName"));
}
