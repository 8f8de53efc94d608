using Telvevan.IntegrationEvents.EventBus.RabbitMQ;
using Telvevan.IntegrationEvents.EventBus.RabbitMQ.Queue;
using Microsoft.Extensions.DependencyInjection;

namespace Telvevan.IntegrationEvents.DependencyInjection;

public static class IIntegrationEventsBuilderExtensions
{
    public static IIntegrationEventsReceiverBuilder AddReceiver(this IIntegrationEventsBuilder builder, string eventBusConnectionString)
    {
        // The "receiver" argument keeps this client apart from any other RabbitMQ client that is
        // registered.
        builder.Services.AddRabbitMQClient(eventBusConnectionString, options =>
        {
            options.EnableHealthChecks = builder.Options.EnableHealthChecks;

            options.EnableTracing = builder.Options.EnableTracing;
        }, connectionFactoryOptions =>
        {
            // Shows the broker which instance owns the connection; the name is set in
            // AddIntegrationEventsCore.
            connectionFactoryOptions.ClientProvidedName = builder.Options.EventBusOptions.UniqueClientName;
        }, "receiver");

        builder.Services.AddHostedService<RabbitMQIntegrationEventsReceiver>();

        return new IntegrationEventsReceiverBuilder(builder.Services);
    }
}
