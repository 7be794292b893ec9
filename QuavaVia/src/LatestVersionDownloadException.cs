/*
 * Signals a failed latest-version download, optionally wrapping the underlying cause.
 */
namespace QuavaVia;

public sealed class LatestVersionDownloadException : Exception
{
    public LatestVersionDownloadException(
        string message,
        Exception? innerException = null)
        : base(message, innerException)
    {
    }
}
