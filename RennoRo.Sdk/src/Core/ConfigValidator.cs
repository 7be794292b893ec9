/*
 * Checks an SDK configuration's partner key, app id and app name, and logs at most one problem as
 * a warning through the injected logger; nothing is thrown and the configuration is not changed.
 * Validate runs the three checks in a fixed order and stops at the first one that returns a
 * message. Each check returns null when its value is acceptable. GenerateWarning builds every
 * message and adds the long setup guidance for a missing configuration, a missing or invalid
 * partner key, and a missing app id.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Core;

internal class ConfigValidator
{
    private readonly ILogger logger;

    public ConfigValidator(ILogger logger) => this.logger = logger;

    public void Validate(Config config)
    {
        if (config == null)
        {
            this.logger.Write(
                GenerateWarning("No SDK configuration provided.", true),
                LogLevel.Warning);

            return;
        }

        // The null-coalescing chain calls a later check only while the earlier ones return null,
        // so a bad partner key hides any app id or app name problem. For example, an empty
        // PartnerKey returns its message and GetAppIdValidationError is never called.
        string? errorMessage = GetPartnerKeyValidationError(config.PartnerKey)
                               ?? GetAppIdValidationError(config.AppId)
                               ?? GetAppNameValidationError(config.AppName);

        if (errorMessage != null)
        {
            this.logger.Write(
                errorMessage,
                LogLevel.Warning);
        }
    }

    private static string? GetPartnerKeyValidationError(string partnerKey)
    {
        if (string.IsNullOrEmpty(partnerKey))
        {
            return GenerateWarning("No PartnerKey provided.", true);
        }

        if (!ValidateCrc(partnerKey))
        {
            return GenerateWarning("Invalid PartnerKey.", true);
        }

        return null;
    }

    /// <summary>
    /// The first dash-separated token is the expected checksum, and everything after the first dash
    /// is the checksummed text. For example, "1A2B-abc-def" gives crc "1A2B" and rest "abc-def".
    /// The CRC-16 of the ASCII bytes of "abc-def", written as four hex digits, must equal "1A2B"
    /// with case ignored.
    /// </summary>
    private static bool ValidateCrc(string key)
    {
        string[] tokens = key.Split('-');
        string crc = tokens[0];
        // Joining the remaining tokens puts any later dashes back, so only the first dash
        // separates the checksum from the payload.
        string rest = string.Join("-", tokens.Skip(1));
        var crcComputer = new Crc16Ccitt(InitialCrcValue.NonZero1);

        string computedCrc = crcComputer
            .ComputeChecksum(Encoding.ASCII.GetBytes(rest))
            .ToString("X4", CultureInfo.InvariantCulture)
            .PadLeft(4, '0');

        return string.Equals(
            crc,
            computedCrc,
            StringComparison.InvariantCultureIgnoreCase);
    }

    private static string? GetAppIdValidationError(string appId)
    {
        if (string.IsNullOrEmpty(appId))
        {
            return GenerateWarning("No AppId provided.", true);
        }

        // Lengths from 3 to 100 inclusive pass. For example, "ab" fails here, while "my-app_1"
        // goes on to pass the character check.
        if (appId.Length < 3)
        {
            return GenerateWarning("AppId should be minimum 3 characters.", false);
        }

        if (appId.Length > 100)
        {
            return GenerateWarning("AppId should be no longer than 100 characters.", false);
        }

        // Allow only alphanumerics, underscore and dash.
        var regex = new Regex("^[A-Za-z0-9\\-_]+$", RegexOptions.None, TimeSpan.FromMilliseconds(500.0));
        if (!regex.IsMatch(appId))
        {
            return GenerateWarning("AppId is invalid. Should consist of letters, numbers, underscores or dashes.", false);
        }

        return null;
    }

    private static string? GetAppNameValidationError(string appName)
    {
        // An empty name still returns a message, which Validate logs as a warning even though the
        // name is only informational.
        if (string.IsNullOrEmpty(appName))
        {
            return GenerateWarning($"No AppName provided. Will fallback to using AppId as name.", false);
        }

        if (appName.Length > 100)
        {
            return GenerateWarning("AppName should be no longer than 100 characters.", false);
        }

        // Allow the ASCII character set.
        var regexRange = new Regex("^[\\x20-\\x7F]*$", RegexOptions.None, TimeSpan.FromMilliseconds(500.0));
        // This runs before the pattern check, so a name with an accented letter gets the ASCII
        // message rather than the generic invalid one.
        if (!regexRange.IsMatch(appName))
        {
            return GenerateWarning("AppName can only contain ASCII characters", false);
        }

        // The first character must be a letter or digit, and later ones may also be spaces,
        // ampersands or dashes. For example, "R&D Tools" passes and "-Tools" fails.
        var regex = new Regex("^[A-Za-z0-9]+[A-Za-z0-9 &-]*$", RegexOptions.None, TimeSpan.FromMilliseconds(500.0));
        if (!regex.IsMatch(appName))
        {
            return GenerateWarning("AppName is invalid. Name should consist of letters, numbers, spaces, ampersands and dashes. Name should not begin with spaces, ampersands or dashes.", false);
        }

        return null;
    }

    private static string GenerateWarning(string message, bool showLongMessage = false)
    {
        var longMessage = @"
                Add keys to the config object on initialization.
                E.g. var config = new Config(
                    partnerKey: 'my-partner-key-from-developer-zone',
                    appId: 'my-self-chosen-app-id',
                    appName: 'My App Name'
                );

                Please obtain a valid partner key from https://developer.vendor.example.
                The key will ensure interoperability with other Fenlario apps and services, and mitigate
                some co-existence issues with other softphone applications.

                The package will continue to work without the keys, but we do not recommend production release
                without it. Read more on the Developer Zone.
            ";

        // The guidance is appended after a newline only when requested; otherwise the message is
        // returned unchanged.
        if (showLongMessage)
        {
            message = $"{message}\n{longMessage}";
        }

        return message;
    }
}
