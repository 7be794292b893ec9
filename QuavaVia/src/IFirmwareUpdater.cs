/*
 * Declares the progress-event delegate and the firmware-update contract. Pre-condition checks
 * return integer codes, the update itself returns an int, and region, language and tune region are
 * optional.
 */
using RennoRo.Sdk.DeviceModeling;

namespace QuavaVia;

public delegate void FirmwareUpdaterProgressEventHandler(object sender, FirmwareUpdaterProgressEventArgs args);

public interface IFirmwareUpdater
{
    event FirmwareUpdaterProgressEventHandler? FirmwareUpdaterProgressChanged;

    int UpdateFirmware(
        int pid,
        string firmwarePath,
        int? region,
        int? language,
        int? tuneRegion,
        LogConfiguration logConfiguration);

    IEnumerable<int> CheckPreConditions(int pid, string firmwarePath);

    void Exit();
}
