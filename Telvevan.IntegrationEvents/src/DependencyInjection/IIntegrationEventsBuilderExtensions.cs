/*
 * Wires the event bus into dependency injection. AddReceiver and AddPublisher each register their
 * own RabbitMQ client under separate keys, take health checks and tracing from the options, and
 * name the connection after UniqueClientName. Because AddIntegrationEventsCore fills that name, it
 * must run first. The receiver side adds a hosted receiver and returns a builder for
 * subscriptions. The publisher side registers one publisher singleton under three service types
 * and may add a hosted confirmation service.
 */
using Telvevan.Common.Hosting.Startup;
using Telvevan.IntegrationEvents.Abstractions;
using Telvevan.IntegrationEvents.EventBus;
using Telvevan.IntegrationEvents.EventBus.RabbitMQ;
using Telvevan.IntegrationEvents.EventBus.RabbitMQ.Queue;
using Microsoft.Extensions.DependencyInjection;

namespace Telvevan.IntegrationEvents.DependencyInjection;

public static class IIntegrationEventsBuilderExtensions
{
    public static IIntegrationEventsReceiverBuilder AddReceiver(this IIntegrationEventsBuilder builder, string eventBusConnectionString)
    {
        builder.Services.AddRabbitMQClient(eventBusConnectionString, options =>
        {
            options.EnableHealthChecks = builder.Options.EnableHealthChecks;

            options.EnableTracing = builder.Options.EnableTracing;
        }, connectionFactoryOptions =>
        {
            // Receiver and publisher connections of one instance carry the same client name, so
            // the broker lists them together.
            connectionFactoryOptions.ClientProvidedName = builder.Options.EventBusOptions.UniqueClientName;
        }, "receiver");

        builder.Services.AddHostedService<RabbitMQIntegrationEventsReceiver>();

        // A separate builder over the same services, so AddSubscription can only chain after a
        // receiver has been added.
        return new IntegrationEventsReceiverBuilder(builder.Services);
    }

    public static IIntegrationEventsBuilder AddPublisher(this IIntegrationEventsBuilder builder, string eventBusConnectionString)
    {
        // The counterpart of AddReceiver: its own client under the "publisher" key.
        builder.Services.AddRabbitMQClient(eventBusConnectionString, options =>
        {
            options.EnableHealthChecks = builder.Options.EnableHealthChecks;

            options.EnableTracing = builder.Options.EnableTracing;
        }, connectionFactoryOptions =>
        {
            connectionFactoryOptions.ClientProvidedName = builder.Options.EventBusOptions.UniqueClientName;
        }, RabbitMQOptions.Constants.KEYED_PUBLISHER_CONNECTION_KEY);

        // One publisher instance, configured at startup (channel, reply queue and its consumer)
        // before anyone awaiting IStartupServicesConfigurationBackgroundService.CompleteTask
        // publishes.
        builder.Services.AddSingleton<RabbitMQIntegrationEventsPublisher>();
        // Both interface registrations resolve the concrete singleton, so publishing and startup
        // configuration act on one instance rather than two.
        builder.Services.AddSingleton<IIntegrationEventPublisher>(serviceProvider => serviceProvider.GetRequiredService<RabbitMQIntegrationEventsPublisher>());
        builder.Services.AddSingleton<IStartupConfigurable>(serviceProvider => serviceProvider.GetRequiredService<RabbitMQIntegrationEventsPublisher>());
        builder.Services.AddStartupServiceConfigurations();

        // CheckForPendingEvents, true by default, decides whether the confirmation hosted service
        // is registered at all.
        if (builder.Options.PublisherOptions.CheckForPendingEvents)
        {
            builder.Services.AddHostedService<IntegrationEventRepliesConfirmationService>();
        }

        return builder;
    }
}
