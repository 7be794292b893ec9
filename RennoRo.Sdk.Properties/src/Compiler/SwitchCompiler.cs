using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Compiler;

/// <summary>
/// Picks the compiler by the string under key; an unknown value gives null (default).
/// </summary>
public class SwitchCompiler<T> : ICompiler<T>
{
    readonly IDictionary<string, Func<JsonNode, T>> compilers;
    readonly string key;

    public SwitchCompiler(IDictionary<string, Func<JsonNode, T>> compilers, string key)
    {
        this.compilers = compilers;
        this.key = key;
    }

    public T Compile(JsonNode json) =>
        compilers.TryGetValue(json.AsObject().GetRequiredProperty(key).GetValue<string>(), out var compile)
            ? compile(json)
            : default!;
}
