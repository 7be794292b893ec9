/*
 * Contract returning string keys for the operating system and architecture.
 */
namespace QuavaVia;

public interface IOsKeyProvider
{
    string OsKey();
    string ArchitectureKey();
}
