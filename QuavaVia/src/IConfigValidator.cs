/*
 * Contract for validating a config file at a given path.
 */
namespace QuavaVia;

public interface IConfigValidator
{
    Task ValidateAsync(string configPath);
}
