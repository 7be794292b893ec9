/*
 * Contract for installing a definition bundle from a file path.
 */
namespace QuavaVia;

public interface IDefinitionInstaller
{
    bool InstallDefinition(string bundlePath);
}
