/*
 * Validates a JSON config file against config.schema.json, which is read from the application's
 * base directory. Parse failures and schema mismatches are reported through the output writer with
 * exit code 100.
 */
using System.Text.Json;

using Json.Schema;

namespace QuavaVia.Validation;

public class ConfigValidator(IOutputWriter outputWriter) : IConfigValidator
{
    public async Task ValidateAsync(string configPath)
    {
        // A null or empty path falls back to config.json in the current working directory.
        if (String.IsNullOrEmpty(configPath)) configPath = "./config.json";

        if (!File.Exists(configPath))
        {
            FailAndExit(configPath);
        }

        var schemaText = await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "ConfigValidator/config.schema.json"));
        var schema = JsonSchema.FromText(schemaText);

        var jsonText = String.Empty;

        try
        {
            jsonText = await File.ReadAllTextAsync(configPath);
        }
        catch
        {
            outputWriter.WriteError("Failed to load config file " + configPath);
            outputWriter.Flush(100);
        }

        // Comments and trailing commas are tolerated, so such a file is still checked against the
        // schema instead of failing to parse.
        var documentOptions = new JsonDocumentOptions
        {
            CommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true
        };

        // A parse error lands in the catch and is reported like a schema violation. This includes
        // the empty text left behind when the read above fails.
        try
        {
            using var document = JsonDocument.Parse(jsonText, documentOptions);
            var root = document.RootElement;

            var result = schema.Evaluate(root);

            if (!result.IsValid)
            {
                FailAndExit(configPath);
            }
        }
        catch
        {
            FailAndExit(configPath);
        }
    }

    /// <summary>
    /// Writes the failing file's absolute path as an error and flushes with exit code 100.
    /// </summary>
    void FailAndExit(string configPath)
    {
        outputWriter?.WriteError("Failed to validate config file: " + Path.GetFullPath(configPath));
        outputWriter?.Flush(100);
    }
}
