using System.Linq;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Compiler;

/// <summary>
/// Asks each compiler in turn and takes the first result; a declaration that none knows is an error.
/// </summary>
class JoinedCompiler<T> : ICompiler<T> where T : class
{
    readonly ICompiler<T>[] compilers;

    public JoinedCompiler(params ICompiler<T>[] compilers)
    {
        this.compilers = compilers;
    }

    public T Compile(JsonNode json) =>
        compilers.Select(compiler => compiler.Compile(json)).FirstOrDefault(result => result is not null) ??
        throw new PropertyDeclarationException("Unknown declaration: " + json.ToJsonString());
}
