/*
 * Checks a JSON config file against a schema shipped with the application and reports failures
 * through the output writer. A null or empty path falls back to config.json in the working
 * directory.
 */
using Json.Schema;
using System.Text.Json;

namespace QuavaVia;

public class ConfigValidator : IConfigValidator
{
    IOutputWriter outputWriter;
    public ConfigValidator(IOutputWriter outputWriter)
    {
        this.outputWriter = outputWriter;
    }

    public async Task ValidateAsync(string configPath)
    {
        if (string.IsNullOrEmpty(configPath))
        {
            configPath = "./config.json";
        }

        if (!File.Exists(configPath))
        {
            FailAndExit(configPath);
        }

        // Resolved against the application's base directory rather than the working directory, so
        // the schema is found wherever the process starts.
        var schemaPath = Path.Combine(AppContext.BaseDirectory, "ConfigValidator/config.schema.json");

        //load
        var schemaText = await File.ReadAllTextAsync(schemaPath);
        var schema = JsonSchema.FromText(schemaText);


        var jsonText = string.Empty;
        try
        {
            jsonText = await File.ReadAllTextAsync(configPath);
        }
        catch
        {
            outputWriter.WriteError("Failed to load config file " + configPath);
            outputWriter.Flush(100);
        }

        // Comments and trailing commas are accepted, so a hand-edited config like {"a": 1, // note
        // } still parses.
        var options = new JsonDocumentOptions
        {
            CommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true
        };

        // A parse error lands in the catch below and is reported the same way as a schema
        // mismatch.
        try
        {
            using var doc = JsonDocument.Parse(jsonText, options);
            var data = doc.RootElement;
            var result = schema.Evaluate(data);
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
    /// Reports the absolute path, so the default "./config.json" shows its full location, and skips
    /// reporting when no writer exists.
    /// </summary>
    void FailAndExit(string configPath)
    {
        outputWriter?.WriteError("Failed to validate config file: " + Path.GetFullPath(configPath));
        outputWriter?.Flush(100);
    }
}
