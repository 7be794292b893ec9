/*
 * Entry point: sets up logging, registers every service and command as a singleton, and builds the
 * command-line parser with the global --format and --sdk-timeout options. It parses once and
 * copies those two values into IGlobalOptions before any handler runs. After the handler finishes,
 * it flushes tracking, shuts down the SDK and flushes output, in that order.
 */
using System.CommandLine;
using System.CommandLine.Parsing;
using System.Runtime.InteropServices;
using Microsoft.Extensions.DependencyInjection;
using QuavaVia.Commands;
using QuavaVia.SDK;
using QuavaVia.Tracking;
using Serilog;

namespace QuavaVia;

public static class Program
{
    public static async Task<int> Main(string[] args)
    {
        var telemetryEndpointUrl = RuntimeUrlSettingsProvider.Current.TelemetryEndpointUrl;
        var loggerConfiguration = new LoggerConfiguration();
        // The telemetry sink is added only when telemetry is not disabled and an endpoint URL is
        // configured.
        if (!AppSettings.TelemetryDisabled && !string.IsNullOrWhiteSpace(telemetryEndpointUrl))
        {
            loggerConfiguration.WriteTo.Sink(new HttpEventNameSink(telemetryEndpointUrl));
        }
        // The logger is set before any service is created, so everything built later uses it.
        Log.Logger = loggerConfiguration.CreateLogger();

        var provider = new ServiceCollection()
            .AddSingleton<IOutputWriter, OutputWriter>()
            .AddSingleton<IGlobalOptions, GlobalOptions>()
            .AddSingleton<ISdkService, SdkService>()
            .AddSingleton<ITrackingService, TrackingService>()
            .AddSingleton<ICorrelationIdProvider, CorrelationIdProvider>()
            .AddSingleton<IInstalledVersionProvider, InstalledVersionProvider>()
            .AddSingleton<IFirmwareUpdater>(services => new CommandLineFirmwareUpdater(services.GetRequiredService<IOutputWriter>(), CreateFirmwareUpdaterPlatformOptions()))
            .AddSingleton<IFirmwareDownloader, FirmwareDownloader>()
            .AddSingleton<IConfigValidator, Validation.ConfigValidator>()
            .AddSingleton<ILatestVersionContentProvider, LatestVersionContentProvider>()
            .AddSingleton<ILatestInformationProvider, LatestInformationProvider>()
            .AddSingleton<IOsKeyProvider, OsKeyProvider>()
            .AddSingleton<IDefinitionDownloader, DefinitionDownloader>()
            .AddSingleton<IDefinitionInstaller, DefinitionInstaller>()
            .AddSingleton<ConfigCommand>()
            .AddSingleton<FirmwareCommand>()
            .AddSingleton<DeviceCommand>()
            .AddSingleton<PropertyCommand>()
            .AddSingleton<VersionCommand>()
            .AddSingleton<InfoCommand>()
            .AddSingleton<DefinitionCommand>()
            .BuildServiceProvider();

        var outputWriter = provider.GetRequiredService<IOutputWriter>();
        // The static configuration code shares the same singleton writer, so its output joins the
        // same JSON object.
        ConfigurationManager.OutputWriter = outputWriter;

        // FromAmong rejects any value other than txt or json at parse time.
        var format = new Option<string>("--format", () => "txt", "Output format: txt or json.").FromAmong("txt", "json");
        var sdkTimeout = new Option<int>("--sdk-timeout", () => 5, "SDK timeout in seconds.");
        var parser = RootCommandFactory.BuildParser(RootCommandFactory.Create(provider, format, sdkTimeout));

        // The global option values are copied before any handler runs.
        var parseResult = parser.Parse(args);
        var globalOptions = provider.GetRequiredService<IGlobalOptions>();
        // If the option yields null, the existing default in GlobalOptions is kept.
        globalOptions.OutputFormat = parseResult.GetValueForOption(format) ?? globalOptions.OutputFormat;
        globalOptions.SdkTimeout = parseResult.GetValueForOption(sdkTimeout);

        // The handler reads the options copied above.
        var exitCode = await parseResult.InvokeAsync();
        // Tracking and the SDK are closed before the output flush, because a nonzero Flush ends
        // the process.
        provider.GetRequiredService<ITrackingService>().Flush();
        provider.GetRequiredService<ISdkService>().Shutdown();
        outputWriter.Flush(exitCode);
        // The return is reached only with exit code 0, since a nonzero code already ended the
        // process inside Flush.
        return exitCode;
    }

    /// <summary>
    /// Any OS that is not Windows or macOS gets the Linux options.
    /// </summary>
    private static FirmwareUpdaterPlatformOptions CreateFirmwareUpdaterPlatformOptions() =>
        RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? FirmwareUpdaterPlatformOptionsFactory.CreateWindows()
        : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? FirmwareUpdaterPlatformOptionsFactory.CreateMacOS()
        : FirmwareUpdaterPlatformOptionsFactory.CreateLinux();
}
