/*
 * Contract for downloading firmware for a product ID and optional version.
 */
namespace QuavaVia;

public interface IFirmwareDownloader
{
    public bool DownloadFirmware(string pid, string? version, string? destinationPath = null);
}
