/*
 * Registers a RabbitMQ client in the service collection. The connection string is parsed first, so
 * an invalid string throws before anything is registered. The parsed URI is expanded with defaults
 * into a ConnectionFactory, which is registered as a singleton together with an
 * IRabbitMQConnectionFactory wrapper, both keyed when a service key is given. One options instance
 * is registered, captured by the wrapper's factory lambda, and read here to decide whether tracing
 * and health checks are added.
 */
using Telvevan.Common.Extensions;
using Telvevan.IntegrationEvents.EventBus.RabbitMQ;
using Telvevan.IntegrationEvents.EventBus.RabbitMQ.HealthChecks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using OpenTelemetry.Trace;
using RabbitMQ.Client;

namespace Telvevan.IntegrationEvents.EventBus.RabbitMQ.Queue;

public static class IServiceCollectionExtensions
{
    public static IServiceCollection AddRabbitMQClient(
        this IServiceCollection services,
        string connectionString,
        Action<RabbitMQOptions>? configure = null,
        Action<IConnectionFactory>? configureConnectionFactory = null,
        object? serviceKey = null)
    {
        // Parse the connection URI
        if (!RabbitMQUri.TryParse(connectionString, out RabbitMQUri rabbitUri))
        {
            throw new FormatException("Provided connection string is not a valid RabbitMQ uri. See https://www.rabbitmq.com/docs/uri-spec for specifications.");
        }

        // Create and configure options
        var options = new RabbitMQOptions();
        // configure runs before EnableTracing and EnableHealthChecks are read below, so flags set
        // there take effect here.
        configure?.Invoke(options);

        services.AddSingleton(options);

        var connectionFactory = new ConnectionFactory()
        {
            Uri = rabbitUri.ToUriWithDefaults()
        };

        // This runs after Uri is set, so it can override anything the URI supplied.
        configureConnectionFactory?.Invoke(connectionFactory);

        if (serviceKey is null)
        {
            services.AddSingleton<IConnectionFactory>(connectionFactory);
            services.AddSingleton<IRabbitMQConnectionFactory>(serviceProvider =>
            {
                return new RabbitMQConnectionFactory(
                    serviceProvider.GetRequiredService<IConnectionFactory>(),
                    serviceProvider.GetRequiredService<ILogger<RabbitMQConnectionFactory>>(),
                    options);
            });
        }
        else
        {
            services.AddKeyedSingleton<IConnectionFactory>(serviceKey, connectionFactory);
            // The lambda resolves the connection factory under the same key it was called with, so
            // each keyed client gets its own ConnectionFactory; the logger is resolved unkeyed.
            services.AddKeyedSingleton<IRabbitMQConnectionFactory>(serviceKey, (serviceProvider, key) =>
            {
                return new RabbitMQConnectionFactory(
                    serviceProvider.GetRequiredKeyedService<IConnectionFactory>(key),
                    serviceProvider.GetRequiredService<ILogger<RabbitMQConnectionFactory>>(),
                    options);
            });
        }

        // Add OpenTelemetry tracing if enabled
        if (options.EnableTracing)
        {
            services.AddOpenTelemetry()
                .WithTracing(tracingBuilder =>
                {
                    tracingBuilder.AddRabbitMQInstrumentation();
                });
        }

        // Add health check if enabled
        if (options.EnableHealthChecks)
        {
            // The unkeyed client passes a null name; a keyed one appends its key in kebab case, so
            // the key "receiver" gives "rabbitmq-receiver".
            services.AddHealthChecks()
                .AddRabbitMQ(
                    name: serviceKey is null
                        ? null
                        : $"{RabbitMQOptions.Constants.HEALTH_CHECK_NAME}-{serviceKey.ToString()!.ToKebabCase()}",
                    tags: ["ready"],
                    serviceKey: serviceKey);
        }

        return services;
    }
}
