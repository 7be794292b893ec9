/*
 * Read-write global settings for SDK timeout and output format.
 */
namespace QuavaVia;

public interface IGlobalOptions
{
    int SdkTimeout { get; set; }
    string OutputFormat { get; set; }
}
