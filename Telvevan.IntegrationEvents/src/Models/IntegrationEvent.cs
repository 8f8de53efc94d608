namespace Telvevan.IntegrationEvents.Models;

/// <summary>
/// Base of every integration event. The short type name is the event name and the routing key, and
/// the id, new per event, becomes the correlation id of a targeted publish.
/// </summary>
public abstract class IntegrationEvent
{
    public Guid IntegrationEventId { get; init; } = Guid.NewGuid();
}
