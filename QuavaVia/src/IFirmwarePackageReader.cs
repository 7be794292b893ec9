/*
 * Contract for reading package information from a firmware file path.
 */
namespace QuavaVia;

public interface IFirmwarePackageReader
{
    FirmwarePackageInfo Read(string firmwareFilePath);
}
