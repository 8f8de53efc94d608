/*
 * Typed handlers implement the generic interface, and the non-generic one lets a receiver hold
 * handlers of any event type and call them without knowing each event type.
 */
using Telvevan.IntegrationEvents.Models;

namespace Telvevan.IntegrationEvents.Abstractions;

public interface IIntegrationEventHandler<in TIntegrationEvent> : IIntegrationEventHandler where TIntegrationEvent : IntegrationEvent
{
    ValueTask HandleAsync(TIntegrationEvent integrationEvent, CancellationToken cancellationToken);
    ValueTask IIntegrationEventHandler.HandleAsync(IntegrationEvent integrationEvent, CancellationToken cancellationToken)
    {
        // Throws InvalidCastException when the event is not a TIntegrationEvent.
        return HandleAsync((TIntegrationEvent)integrationEvent, cancellationToken);
    }
}

public interface IIntegrationEventHandler
{
    ValueTask HandleAsync(IntegrationEvent integrationEvent, CancellationToken cancellationToken);
}
