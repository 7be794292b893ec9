using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Logging;

public static class ApiLoggerExtensions
{
    /// <summary>Logs a message as a <see cref="LogEvent"/>.</summary>
    public static void Write(this IApiLogger logger, string message, LogLevel level, StackLayer layer)
        => logger.Write(new LogEvent(message, level, layer));
}
