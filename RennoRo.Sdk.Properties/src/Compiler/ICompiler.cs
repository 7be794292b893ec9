using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Compiler;

/// <summary>
/// Builds an object from its JSON declaration. A compiler that does not know the declaration
/// returns null, so that compilers can be joined.
/// </summary>
public interface ICompiler<out T>
{
    T Compile(JsonNode json);
}

public static class CompilerExtensions
{
    public static IEnumerable<T> CompileRange<T>(this ICompiler<T> compiler, JsonArray json) =>
        json.Select(item => compiler.Compile(item ?? throw new PropertyDeclarationException("A declaration is null")));
}
