/*
 * Builds the "config" command with three subcommands, show, apply and resolve, each working from a
 * JSON configuration that lists device models by PID with an optional variant, firmware and
 * properties. Each handler records a tracking event, validates the file, loads it through
 * ConfigurationManager and stops without a message of its own if loading returns null. Resolve
 * downloads each versioned firmware into the configuration's directory as PID_Version.zip, the
 * same relative name apply falls back to when a model has no LocalPath, so such files exist only
 * after resolve has run. Apply matches models to attached devices, flashes firmware, then writes
 * properties; with --check-only it instead compares installed firmware and current property values
 * and reports whether an apply is needed.
 */
using System.CommandLine;
using RennoRo.Sdk.Core.Types;
using Newtonsoft.Json.Linq;

namespace QuavaVia
{
  /// <summary>
  /// All collaborators arrive through the constructor and are kept read-only; Create only wires
  /// them to the subcommand handlers.
  /// </summary>
  public class ConfigCommand : Commands.ICommandModule
  {
    private readonly ISdkService sdk;
    private readonly ITrackingService trackingService;
    private readonly IOutputWriter outputWriter;
    private readonly IFirmwareUpdater firmwareUpdater;
    private readonly IFirmwareDownloader firmwareDownloader;
    private readonly IConfigValidator configValidator;
    private readonly IGlobalOptions globalOptions;

    public ConfigCommand( ISdkService sdk, ITrackingService trackingService, IOutputWriter outputWriter, IFirmwareUpdater firmwareUpdater, IFirmwareDownloader firmwareDownloader, IConfigValidator configValidator, IGlobalOptions globalOptions )
    {
      this.sdk = sdk;
      this.trackingService = trackingService;
      this.outputWriter = outputWriter;
      this.firmwareUpdater = firmwareUpdater;
      this.firmwareDownloader = firmwareDownloader;
      this.configValidator = configValidator;
      this.globalOptions = globalOptions;
    }

    /// <summary>
    /// One configPathOption instance is added to all three subcommands, so --config behaves the
    /// same everywhere; when it is omitted the path helpers here fall back to config.json in the
    /// current directory.
    /// </summary>
    public Command Create()
    {
      var config = new Command(
        "config",
        "Use pre-defined configurations to ensure devices are set up as desired."
      );

      var configPathOption = new Option<string>(
        "--config",
        description: "Path to configuration json file. Default config.json in current directory"
      );

      var checkOnlyOption = new Option<bool>(
        "--check-only",
        description: "Checks if the device firmware and settings match the configuration file. Without modifying the device."
      );

      var show = new Command(
        "show",
        "Show content of configuration file."
      );
      show.AddOption(configPathOption);

      show.SetHandler(
        async configPath => await ShowConfiguration(configPath),
        configPathOption
      );
      config.AddCommand( show );

      var apply = new Command(
        "apply",
        "Apply firmware version and properties defined in configuration file to any matching Fenlario devices attached."
      );
      apply.AddOption(configPathOption);
      apply.AddOption(checkOnlyOption);

      // The handler receives both option values in the order the options are listed after the
      // lambda.
      apply.SetHandler(
        async ( configPath, checkOnly ) => await ApplyConfiguration( configPath, checkOnly ),
        configPathOption,
        checkOnlyOption
      );
      config.AddCommand( apply );

      var resolve = new Command(
        "resolve",
        "Resolves a configuration file by downloading all firmware files mentioned in the configuration file from downloads.example."
      );
      resolve.AddOption(configPathOption);

      resolve.SetHandler(
        async configPath => await ResolveConfiguration(configPath),
        configPathOption
      );
      config.AddCommand(resolve);

      return config;
    }

    private async Task ShowConfiguration( string configPath )
    {
      trackingService.TrackEvent( new CommandExecutedEvent(
        commandName: "config show",
        parameters: new Dictionary<string, string>
        {
        { "configPath", configPath }
        }
      ) );

      await configValidator.ValidateAsync( configPath );

      var configuration = ConfigurationManager.LoadConfiguration( configPath );

      if ( configuration == null )
        return;

      // The name is written before the table, so it appears even when the configuration has no
      // device models.
      outputWriter.WriteInformation( $"Configuration {configuration.Name} :" );

      var rows = new List<TableRow>();

      foreach ( var deviceModel in configuration.DeviceModels )
      {
        // A model without properties gets an empty dictionary, so its Properties cell is an empty
        // string instead of failing the join.
        var deviceProperties = deviceModel.Properties ?? new Dictionary<string, JToken>();

        rows.Add(
          new TableRow(
            deviceModel.PID,
            GetConfiguredFirmwarePath( deviceModel ),
            string.Join(
              ( globalOptions.OutputFormat.Equals( "json", StringComparison.OrdinalIgnoreCase ) ? "," : "," + Environment.NewLine ),
              deviceProperties.Keys
            )
          )
        );
      }

      outputWriter.WriteData(
        new[] { "PID", "Firmware", "Properties" },
        rows
      );
    }

    /// <summary>
    /// Resolves the model's firmware file, reports a missing file, and otherwise runs the updater
    /// for the model's PID and reports its result code.
    /// </summary>
    private void ApplyFirmware( DeviceModel deviceModel, string configPath )
    {
      if ( deviceModel.Firmware != null )
      {
        var firmwareReference = GetConfiguredFirmwarePath( deviceModel );
        // Null means Firmware has neither LocalPath nor Version, so there is nothing to flash.
        if ( firmwareReference == null )
          return;

        outputWriter.WriteInformation( $"Applying firmware '{firmwareReference}' for device '{deviceModel.PID}'" );

        // Relative references resolve against the configuration file's folder, not the working
        // directory: with config at /work/cfg/config.json, PID 1234 and Version 3.5, the file
        // sought is /work/cfg/1234_3.5.zip.
        var configDirectory = Path.GetDirectoryName(
          Path.GetFullPath(
            string.IsNullOrWhiteSpace( configPath ) ? "config.json" : configPath,
            Environment.CurrentDirectory
          )
        );
        var firmwarePath = Path.GetFullPath(
          Path.Combine( configDirectory!, firmwareReference )
        );

        if ( File.Exists( firmwarePath ) == false )
        {
          // Only a model that relies on the generated PID_Version name is told to run resolve; an
          // explicit LocalPath that is missing is reported as invalid with its full path.
          if ( string.IsNullOrWhiteSpace( deviceModel.Firmware?.LocalPath ) && HasFirmwareVersion( deviceModel ) )
            outputWriter.WriteError(
              $"No local firmware found for PID {deviceModel.PID}, version {deviceModel.Firmware.Version}. Please run 'config resolve'."
            );
          else
            outputWriter.WriteError( "Invalid firmware in config : " + firmwarePath );

          outputWriter.Flush( 100 );
          return;
        }

        // A log configuration for the updater exists only when diagnostics are enabled; otherwise
        // null is passed.
        var logConfig = AppSettings.DiagnosticsEnabled
                            ? new LogConfiguration( "fwu.txt", AppSettings.LogFileFolder )
                            : null;

        // The SDK is shut down before the updater runs and is not restarted in this method.
        sdk.Shutdown();

        var result = firmwareUpdater.UpdateFirmware(
          deviceModel.PID,
          firmwarePath,
          deviceModel.Firmware?.Region,
          deviceModel.Firmware?.Language,
          deviceModel.Firmware?.TuneRegion,
          logConfig
        );

        // Zero counts as success and 22 as already up to date; any other code is tracked as a
        // failure, printed with ErrorMessageHelper's text and passed to Flush.
        if ( result == 0 )
        {
          outputWriter.WriteInformation( $"Successfully applied firmware '{firmwareReference}' to device '{deviceModel.PID}'" );
        }
        else if ( result == 22 )
        {
          outputWriter.WriteWarning( $"Skipping firmware update. The device '{deviceModel.PID}' firmware is already up to date." );
        }
        else
        {
          var message = $"Failed to apply firmware '{firmwareReference}' to device '{deviceModel.PID}'.";
          trackingService.TrackEvent( new CommandFailedEvent( "config apply", message ) );
          outputWriter.WriteError( message );
          outputWriter.WriteError( $"Exit code: {result}. Message: {ErrorMessageHelper.Get( result )}" );
          outputWriter.Flush( result );
        }
      }
    }

    private async Task ApplyConfiguration( string configPath, bool checkOnly )
    {
      // The local function captures checkOnly and configPath; it returns false at once when the
      // flag is off.
      async Task<bool> RunCheckOnly()
      {
        if ( checkOnly == false )
          return false;

        await ConfigurationApplyRequired( configPath );

        outputWriter.Flush( (int)ExitCode.Success );
        trackingService.Flush();
        // Environment.Exit ends the process here, after flushing both output and tracking, so
        // nothing after the check-only path in ApplyConfiguration runs.
        Environment.Exit( (int)ExitCode.Success );
        return true;
      }

      try
      {
        trackingService.TrackEvent( new CommandExecutedEvent(
          commandName: "config apply",
          parameters: new Dictionary<string, string>
          {
            { "configPath", configPath },
            { "checkOnly", checkOnly.ToString() }
          }
        ) );

        // The check runs before the interruption warnings and before this method's own validation;
        // ConfigurationApplyRequired validates and loads the file itself.
        if ( await RunCheckOnly() )
          return;

        outputWriter.WriteWarning( "WARNING: Interrupting this command(e.g.with Ctrl + C) may result in corrupted data or partial changes." );
        outputWriter.WriteWarning( "Let the command finish fully to ensure a safe and complete execution." );

        await configValidator.ValidateAsync( configPath );

        var config = ConfigurationManager.LoadConfiguration( configPath );
        if ( config == null )
          return;

        // Devices are listed once, before any firmware update, and that same list decides which
        // models are applied.
        var attachedDevices = await sdk.ListDevices();

        await ApplyConfigurationToDevices( config.DeviceModels, attachedDevices, configPath );

      }

      catch ( Exception ex )
      {
        // Any exception from tracking, validation, loading, listing or applying ends the command
        // here with only its message written.
        outputWriter.WriteError( "Unknown error - " + ex.Message );
        outputWriter.Flush( 100 );

      }
    }

    private async Task ResolveConfiguration( string configPath )
    {

      try
      {
        trackingService.TrackEvent( new CommandExecutedEvent(
          commandName: "config resolve",
          parameters: new Dictionary<string, string>
          {
            { "configPath", configPath }
          }
        ) );

        await configValidator.ValidateAsync( configPath );

        var config = ConfigurationManager.LoadConfiguration( configPath );

        if ( config == null )
          return;

        // The directory is computed once and reused for every model's existence check and download
        // target.
        var configDirectory = GetConfigDirectory( configPath );

        foreach ( var deviceModel in config.DeviceModels )
        {
          // Only models with a Version are resolved; a model that has only a LocalPath is left
          // untouched.
          if ( HasFirmwareVersion( deviceModel ) )
          {
            outputWriter.WriteInformation( $"Resolving configuration for device '{deviceModel.PID}'" );

            // An existing file with the expected name is trusted as is; its contents are not
            // checked.
            if ( FirmwareFileExists( configDirectory, deviceModel ) )
            {
              outputWriter.WriteWarning( $"Skipping firmware: PID {deviceModel.PID}, version {deviceModel.Firmware!.Version} already exists" );
            }
            else
            {
              outputWriter.WriteWarning( $"Downloading missing firmware version {deviceModel.Firmware!.Version} for device PID {deviceModel.PID}" );

              // The first failed download stops the loop, so later models are not resolved and the
              // ready message is not written.
              if ( firmwareDownloader.DownloadFirmware( deviceModel.PID.ToString(), deviceModel.Firmware!.Version!, GetFirmwarePath( configDirectory, deviceModel ) ) == false )
              {
                var message = $"Failed to download firmware version {deviceModel.Firmware!.Version} for device PID {deviceModel.PID}.";
                trackingService.TrackEvent( new CommandFailedEvent( "config resolve", message ) );
                outputWriter.WriteError( message );
                outputWriter.Flush( 120 );
                return;
              }
            }
          }
        }

        outputWriter.WriteInformation( "Config is ready. You can now run 'config apply'." );

      }

      catch ( Exception ex )
      {
        outputWriter.WriteError( "Unknown error - " + ex.Message );
        outputWriter.Flush( 100 );
      }

    }

    /// <summary>
    /// True only when Properties is non-null and holds at least one entry.
    /// </summary>
    private static bool HasProperties( DeviceModel deviceModel )
    {
      var properties = deviceModel.Properties;
      return properties != null && properties.Count > 0;
    }

    private static bool HasFirmwareVersion( DeviceModel deviceModel )
    {
      return string.IsNullOrWhiteSpace( deviceModel.Firmware?.Version ) == false;
    }

    /// <summary>
    /// An explicit LocalPath wins; otherwise the name is built from PID and Version, for example
    /// PID 1234 with Version 3.5 gives ./1234_3.5.zip.
    /// </summary>
    private static string? GetConfiguredFirmwarePath( DeviceModel deviceModel )
    {
      if ( string.IsNullOrWhiteSpace( deviceModel.Firmware?.LocalPath ) == false )
        return deviceModel.Firmware!.LocalPath;

      if ( HasFirmwareVersion( deviceModel ) == false )
        return null;

      return $"./{deviceModel.PID}_{deviceModel.Firmware!.Version}.zip";
    }

    /// <summary>
    /// An empty or whitespace path stands for config.json, so the result is the current directory;
    /// a relative path is made absolute against it before its folder is taken.
    /// </summary>
    private static string GetConfigDirectory( string configPath )
    {
      return Path.GetDirectoryName(
               Path.GetFullPath(
                 string.IsNullOrWhiteSpace( configPath ) ? "config.json" : configPath,
                 Environment.CurrentDirectory
               )
             )!;
    }

    private static bool FirmwareFileExists( string configDirectory, DeviceModel deviceModel )
    {
      return File.Exists( GetFirmwarePath( configDirectory, deviceModel ) );
    }

    private static string GetFirmwarePath( string configDirectory, DeviceModel deviceModel )
    {
      return Path.Combine( configDirectory, $"{deviceModel.PID}_{deviceModel.Firmware!.Version}.zip" );
    }

    private static string GetDeviceModelDescription( DeviceModel deviceModel )
    {
      if ( string.IsNullOrWhiteSpace( deviceModel.Variant ) == false )
        return $"Device '{deviceModel.PID}' with variant '{deviceModel.Variant}'";

      return $"Device '{deviceModel.PID}'";
    }

    /// <summary>
    /// A device matches when its ProductId equals the model's PID and either the model has no
    /// variant or the variants are equal ignoring case.
    /// </summary>
    private static bool IsDeviceAttached( IEnumerable<Device> attachedDevices, DeviceModel deviceModel )
    {
      return attachedDevices.Any( d =>
        d.ProductId == deviceModel.PID &&
        ( string.IsNullOrWhiteSpace( deviceModel.Variant ) ||
          string.Equals( d.Variant, deviceModel.Variant, StringComparison.OrdinalIgnoreCase ) ) );
    }

    /// <summary>
    /// Models are handled in configuration order; for each attached one, firmware is applied first
    /// and properties second.
    /// </summary>
    private async Task ApplyConfigurationToDevices( IEnumerable<DeviceModel> deviceModels, IEnumerable<Device> attachedDevices, string configPath )
    {
      foreach ( var deviceModel in deviceModels )
      {
        if ( IsDeviceAttached( attachedDevices, deviceModel ) == false )
        {
          // A model with no matching attached device is skipped with a warning and does not count
          // as an error.
          outputWriter.WriteWarning( $"Skipping configuration. {GetDeviceModelDescription( deviceModel )} not online" );
          continue;
        }

        outputWriter.WriteInformation( $"Applying configuration to device '{deviceModel.PID}'" );

        ApplyFirmware( deviceModel, configPath );

        if ( HasProperties( deviceModel ) )
          await ApplyProperties( deviceModel );
      }
    }

    /// <summary>
    /// Waits for the device to be ready, then writes all of the model's properties in a single
    /// SetProperty call.
    /// </summary>
    private async Task ApplyProperties( DeviceModel deviceModel )
    {
      await sdk.WaitForDeviceReady( deviceModel.PID );

      outputWriter.WriteInformation( $"Applying properties to device '{deviceModel.PID}'" );

      try
      {
        // A failure here is reported and flushed, but the caller still moves on to the next model.
        await sdk.SetProperty( deviceModel.PID, deviceModel.Properties );
      }
      catch ( Exception ex )
      {
        outputWriter.WriteError( $"Failed to set properties - {ex.Message}" );
        outputWriter.Flush( 100 );
      }
    }

    /// <summary>
    /// Reports a single yes-or-no answer for the whole configuration; it stops at the first device
    /// whose firmware or any property differs.
    /// </summary>
    private async Task ConfigurationApplyRequired( string configPath )
    {
      await configValidator.ValidateAsync( configPath );

      var config = ConfigurationManager.LoadConfiguration( configPath );
      if ( config == null )
        return;

      var attachedDevices = await sdk.ListDevices();

      outputWriter.WriteInformation( $"Checking if configuration '{config.Name}' needs to be re-applied" );

      bool applyRequired = false;

      foreach ( var deviceModel in config.DeviceModels )
      {
        // Uses the same PID and variant rule as IsDeviceAttached, so models with no attached
        // device cannot make an apply required.
        var matchingDevices = attachedDevices.Where( d =>
          d.ProductId == deviceModel.PID &&
          ( string.IsNullOrWhiteSpace( deviceModel.Variant ) ||
            string.Equals( d.Variant, deviceModel.Variant, StringComparison.OrdinalIgnoreCase ) ) );

        foreach ( var device in matchingDevices )
        {
          // A firmware mismatch makes the property reads for that device unnecessary, so the loop
          // breaks before them.
          if ( IsFirmwareUpdateRequired( deviceModel, device ) )
          {
            applyRequired = true;
            break;
          }

          if ( deviceModel.Properties != null )
          {
            foreach ( var property in deviceModel.Properties )
            {
              if ( await CheckIfPropertyRequiresApply( device, property ) )
              {
                applyRequired = true;
                break;
              }
            }
            // Each break leaves only its own loop, so the flag is checked again at every level to
            // leave all three.
            if ( applyRequired )
              break;
          }
        }

        if ( applyRequired )
          break;
      }

      // The result is written even when no models match any device, in which case it is false.
      WriteApplyRequired( config.Name, applyRequired );
    }

    /// <summary>
    /// Reads the property from the device's product and returns true only when the normalized
    /// current value differs from the configured one.
    /// </summary>
    private async Task<bool> CheckIfPropertyRequiresApply( Device device, KeyValuePair<string, JToken> property )
    {
      try
      {
        var propertyValue = await sdk.GetProperty( device.ProductId, property.Key );
        // The entry whose serial number matches this device is preferred; otherwise the first
        // entry is used, and an empty result throws into the catch below.
        var actualValue = Normalize( ( propertyValue.FirstOrDefault( p => p.SerialNumber == device.SerialNumber ) ?? propertyValue[0] ).Value.ToString() );
        var expectedValue = Normalize( property.Value.ToString() );

        // Both sides pass through Normalize and are compared ignoring case, so formatting and
        // letter case differences alone do not require an apply.
        if ( actualValue != null && actualValue.Equals( expectedValue, StringComparison.OrdinalIgnoreCase ) == false )
          return true;
      }
      catch
      {
        // A read failure is reported and treated as not requiring an apply.
        outputWriter.WriteError( $"Failed to read property '{property.Key}'" );
        outputWriter.Flush( 100 );
      }

      return false;
    }

    private void WriteApplyRequired( string configName, bool required )
    {
      // One table row pairs the configuration name with the boolean result.
      outputWriter.WriteData(
        new[] { "Configuration", "Apply Required" },
        new[]
        {
          new TableRow(
            configName, required
          )
        } );
    }

    /// <summary>
    /// A configured Version must equal the installed one; without it, the check is a
    /// substring test of the installed version inside the configured path. A model with no
    /// LocalPath and no Version yields null and never requires an update.
    /// </summary>
    private static bool IsFirmwareUpdateRequired( DeviceModel deviceModel, Device device )
    {
      var configuredFirmwarePath = GetConfiguredFirmwarePath( deviceModel );
      string? configuredVersion = deviceModel.Firmware?.Version;
      // Configured Version 3.5 against installed 3.4 requires an update; with only LocalPath
      // ./fw/pkg_3.4.zip and installed 3.4 the substring is found, so no update is required.
      return string.IsNullOrWhiteSpace( configuredFirmwarePath ) == false && ( string.IsNullOrWhiteSpace( configuredVersion )
        ? configuredFirmwarePath.Contains( device.FirmwareVersion ) == false
        : configuredVersion != device.FirmwareVersion );
    }


    /// <summary>
    /// Strips braces, quotes, commas, line breaks and spaces so JSON and SDK text compare by
    /// content: {"a": 1} becomes a:1, and null becomes the empty string.
    /// </summary>
    private static string Normalize( string? value )
    {
      return value?
        .Replace( "{", "" )
        .Replace( "}", "" )
        .Replace( "\"", "" )
        .Replace( ",", "" )
        .Replace( "\r", "" )
        .Replace( "\n", "" )
        .Replace( " ", "" )
        .Trim() ?? string.Empty;
    }
  }
}
