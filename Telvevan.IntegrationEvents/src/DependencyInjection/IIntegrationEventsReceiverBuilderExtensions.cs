/*
 * Registers subscriptions in two places. Each handler goes into the container keyed by its event
 * type, and the event's simple type name is mapped to that type in EventBusSubscriptionInfo.
 */
using Telvevan.IntegrationEvents.Abstractions;
using Telvevan.IntegrationEvents.EventBus;
using Telvevan.IntegrationEvents.Models;
using Microsoft.Extensions.DependencyInjection;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.IntegrationEvents.DependencyInjection;

public static class IIntegrationEventsReceiverBuilderExtensions
{
    public static IIntegrationEventsReceiverBuilder AddSubscription<TEvent, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors)] THandler>(this IIntegrationEventsReceiverBuilder builder)
        where TEvent : IntegrationEvent
        where THandler : class, IIntegrationEventHandler<TEvent>
    {
        // The key is the Type object, and handlers are transient. Several AddSubscription calls
        // for one event add several handlers under the same key.
        builder.Services.AddKeyedTransient<IIntegrationEventHandler, THandler>(typeof(TEvent));
        builder.Services.Configure<EventBusSubscriptionInfo>(options =>
        {
            // Uses Name without the namespace, so two events sharing a class name map to one entry
            // and the last registration wins.
            options.EventTypes[typeof(TEvent).Name] = typeof(TEvent);
        });

        return builder;
    }
}
