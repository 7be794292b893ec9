/*
 * Loads the JSON configuration into a Configuration object with Newtonsoft.Json, then checks each
 * device model in it. Each problem is reported through the optional OutputWriter as an error
 * followed by Flush(100): a missing file, a read or parse failure, a missing firmware file, or a
 * listed PID. The method keeps running after each report. It returns whatever was deserialized,
 * which is null when reading or parsing failed.
 */
using Newtonsoft.Json;

namespace QuavaVia
{

    public static class ConfigurationManager
    {
        /// <summary>
        /// Set by callers before loading; while it is null, every report below is skipped without
        /// output.
        /// </summary>
        public static IOutputWriter? OutputWriter { get; set; }

        /// <summary>
        /// Product IDs rejected for firmware updates; a device model whose PID appears here gets an
        /// error.
        /// </summary>
        public static readonly int[] Blacklist = { 9344, 9345, 9346, 9216, 9217, 2332, 2314, 9296, 9297, 9298, 9299, 9448, 779, 780, 785, 781, 782, 784, 9317, 9318, 9319, 9325, 9324, 9326, 4096, 2318, 2320, 41794, 41792, 41798, 41797, 9309, 9310, 9390, 9391, 2379, 1042, 1040, 2377, 1056, 1058, 9333, 9334, 9335, 9393, 9419, 9392, 9394, 9300, 9302, 2403, 2363, 9340, 9341, 9370, 9369, 9409, 9410, 9411 };

        public static Configuration LoadConfiguration(string configPath)
        {
            // A null or empty path falls back to config.json in the current working directory.
            if (string.IsNullOrEmpty(configPath))
            {
                configPath = "./config.json";
            }

            if (!File.Exists(configPath))
            {
                OutputWriter?.WriteError($"Config file not found: {Path.GetFullPath(configPath)}");
                OutputWriter?.Flush(100);
            }

            Configuration? config = null;
            try
            {
                var json = File.ReadAllText(configPath);
                config = JsonConvert.DeserializeObject<Configuration>(json);
            }
            catch
            {
                OutputWriter?.WriteError($"Invalid config file: {configPath}");
                OutputWriter?.Flush(100);
            }

            config?.DeviceModels.ForEach(dm =>
            {
                if (dm.Firmware?.LocalPath != null)
                {
                    // A relative path is taken from the config file's folder, as config apply does.
                    if (!File.Exists(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(configPath))!, dm.Firmware.LocalPath)))
                    {
                        OutputWriter?.WriteError($"Invalid config file: Firmware file '{dm.Firmware?.LocalPath}' not found");
                        OutputWriter?.Flush(100);
                    }
                }

                if (Blacklist.Contains(dm.PID))
                {
                    OutputWriter?.WriteError($"Invalid config file: Firmware updates for this device (PID {dm.PID}) are not supported through BelroRo. For legacy devices, please install and use Fenlario Direct instead.");
                    OutputWriter?.Flush(100);
                }
            });

            return config;
        }
    }
}
