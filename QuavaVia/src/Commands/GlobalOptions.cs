/*
 * Default global settings: SDK timeout 5 and output format "txt".
 */
namespace QuavaVia.Commands;

public class GlobalOptions : IGlobalOptions
{
    public int SdkTimeout { get; set; } = 5;

    public string OutputFormat { get; set; } = "txt";
}
