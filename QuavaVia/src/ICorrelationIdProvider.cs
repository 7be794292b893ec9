/*
 * Exposes a single GUID that serves as the correlation ID.
 */
namespace QuavaVia;

public interface ICorrelationIdProvider
{
    public Guid CorrelationId { get; }
}
