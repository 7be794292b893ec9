/*
 * Exception carrying an error code string alongside the message and an optional inner cause.
 */
namespace QuavaVia;

public sealed class VersionCheckTerminalException : Exception
{
    public string ErrorCode { get; }

    public VersionCheckTerminalException(
        string errorCode,
        string message,
        Exception? innerException = null)
        : base(message, innerException)
    {
        ErrorCode = errorCode;
    }
}
