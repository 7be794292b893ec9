/*
 * Contract for recording tracking events and flushing them.
 */
namespace QuavaVia;

public interface ITrackingService
{
    void TrackEvent(ITrackingEvent trackingEvent);
    void Flush();
}
