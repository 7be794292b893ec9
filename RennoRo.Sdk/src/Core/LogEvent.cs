using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Core
{
	/// <summary>One log line of the SDK or of the device connector.</summary>
	public class LogEvent
	{
		public LogEvent(string? message, LogLevel level, StackLayer layer)
		{
			Message = message;
			Level   = level;
			Layer   = layer;
		}

		public string? Message { get; }
		public LogLevel Level { get; }
		public StackLayer Layer { get; }

		public override string ToString() => $"[{Level}] [{Layer}] {Message}";
	}
}
