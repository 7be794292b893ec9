/*
 * Builds the root command tree and the parser that runs it. Create attaches the global format and
 * SDK-timeout options, the command modules, and a version command that also holds the info,
 * definition download and definition update subcommands. BuildParser wraps that tree with the
 * default behaviour plus one middleware that answers a bare --version itself.
 */
using System.CommandLine;
using System.CommandLine.Builder;
using System.CommandLine.Invocation;
using System.CommandLine.Parsing;
using System.Runtime.InteropServices;

using Microsoft.Extensions.DependencyInjection;
using QuavaVia.Commands;

namespace QuavaVia;

public static class RootCommandFactory
{
    /// <summary>
    /// Middleware runs in ascending order, so this negative value places the custom handler ahead
    /// of middleware registered at higher orders.
    /// </summary>
    private const MiddlewareOrder BeforeVersionOption = (MiddlewareOrder)(-1300);

    public static Parser BuildParser(RootCommand rootCommand)
    {
        return new CommandLineBuilder(rootCommand)
            .UseDefaults()
            .AddMiddleware(async (context, next) =>
            {
                var tokens = context.ParseResult.Tokens;
                // Only a command line made of the single --version option qualifies; for example,
                // 'tool config --version' has more tokens and passes through.
                var isRootVersionRequest = tokens.Count == 1
                    && tokens[0].Type == TokenType.Option
                    && tokens[0].Value == "--version";
                if (!isRootVersionRequest)
                {
                    await next(context);
                    return;
                }

                string version;
                try
                {
                    version = new InstalledVersionProvider().GetInstalledVersion();
                }
                catch (VersionCheckTerminalException)
                {
                    await next(context);
                    return;
                }

                var definitionVersion = AppSettings.ActiveDefinitionVersion;
                // Prints, for example, '1.2.3, 4.5' when a definition version is active, or just
                // '1.2.3'. Because next is not called, nothing else in the pipeline runs.
                var output = definitionVersion is null
                    ? version
                    : $"{version}, {definitionVersion}";
                context.Console.Out.Write($"{output}{Environment.NewLine}");
            }, BeforeVersionOption)
            .Build();
    }

    public static RootCommand Create(
        IServiceProvider provider,
        Option format,
        Option sdkTimeout)
    {
        var cliHelpUrl = RuntimeUrlSettingsProvider.Current.CliHelpUrl;
        var rootCommand = new RootCommand($"Tool to manage attached Fenlario devices. {Environment.NewLine}{Environment.NewLine}For questions or feedback please visit {cliHelpUrl}");
        rootCommand.AddGlobalOption(format);
        rootCommand.AddGlobalOption(sdkTimeout);

        rootCommand.AddCommandModule<ConfigCommand>(provider);
        rootCommand.AddCommandModule<FirmwareCommand>(provider);
        rootCommand.AddCommandModule<DeviceCommand>(provider);
        rootCommand.AddCommandModule<PropertyCommand>(provider);

        var versionCommand = provider.GetRequiredService<VersionCommand>();
        var version = versionCommand.Create();
        version.AddCommandModule<InfoCommand>(provider);
        var definitionCommand = provider.GetRequiredService<DefinitionCommand>();
        version.AddCommand(definitionCommand.CreateDownloadCommand());
        version.AddCommand(definitionCommand.CreateUpdateCommand());
        rootCommand.AddCommand(version);

        return rootCommand;
    }
}
