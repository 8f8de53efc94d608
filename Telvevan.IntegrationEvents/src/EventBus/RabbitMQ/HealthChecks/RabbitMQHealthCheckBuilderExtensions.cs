using Telvevan.IntegrationEvents.EventBus.RabbitMQ.Queue;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using RabbitMQ.Client;
using System.Collections.Generic;
using RabbitMQ.Client.Exceptions;
using Telvevan.Extensions.HealthChecks.Extensions;

namespace Telvevan.IntegrationEvents.EventBus.RabbitMQ.HealthChecks;

/// <summary>
/// Configures the settings used to create a <see cref="RabbitMQHealthCheck"/>.
/// </summary>
public class RabbitMQHealthCheckOptions
{
    /// <summary>
    /// These settings are not read by anything in the registration below, which always resolves the
    /// connection factory from the container.
    /// </summary>
    public IConnection? Connection { get; set; }

    public IConnectionFactory? ConnectionFactory { get; set; }

    public Uri? ConnectionUri { get; set; }

    public SslOption? Ssl { get; set; }

    public TimeSpan? RequestedConnectionTimeout { get; set; }
}

/// <summary>
/// Extension methods to configure <see cref="RabbitMQHealthCheck"/>.
/// </summary>
public static class RabbitMQHealthCheckBuilderExtensions
{
    /// <summary>
    /// Add a health check for RabbitMQ servers using the <see cref="IRabbitMQConnectionFactory"/>. This requires that a <see cref="IRabbitMQConnectionFactory"/> be registered in the dependency injection
    /// container (e.g. via <see cref="IServiceCollectionExtensions.AddRabbitMQClient(Microsoft.Extensions.DependencyInjection.IServiceCollection, string, Action{RabbitMQOptions}?, Action{IConnectionFactory}?, string?, bool)"/>.
    /// </summary>
    /// <param name="builder">The <see cref="IHealthChecksBuilder"/>.</param>
    /// <param name="name">The health check name. Optional. If <c>null</c> the type name 'rabbitmq' will be used for the name.</param>
    /// <param name="failureStatus">
    /// The <see cref="HealthStatus"/> that should be reported when the health check fails. Optional. If <c>null</c>, then
    /// the default status of <see cref="HealthStatus.Unhealthy"/> will be reported.
    /// </param>
    /// <param name="tags">A list of tags that can be used to filter health checks. Optional.</param>
    /// <param name="timeout">An optional <see cref="TimeSpan"/> representing the timeout of the check.</param>
    /// <returns>The value of <paramref name="builder"/>.</returns>
    public static IHealthChecksBuilder AddRabbitMQ(
        this IHealthChecksBuilder builder,
        string? name = default,
        HealthStatus? failureStatus = default,
        IEnumerable<string>? tags = default,
        TimeSpan? timeout = default) => AddRabbitMQ(builder, serviceKey: null, name, failureStatus, tags, timeout);

    /// <summary>
    /// Add a health check for RabbitMQ servers using the <see cref="IRabbitMQConnectionFactory"/> resolved from the container. This requires that a <see cref="IRabbitMQConnectionFactory"/> be registered in the dependency injection
    /// container (e.g. via <see cref="IServiceCollectionExtensions.AddRabbitMQClient(Microsoft.Extensions.DependencyInjection.IServiceCollection, string, Action{RabbitMQOptions}?, Action{IConnectionFactory}?, string?, bool)"/>.
    /// </summary>
    /// <param name="builder">The <see cref="IHealthChecksBuilder"/>.</param>
    /// <param name="serviceKey">The service key for the registered <see cref="IRabbitMQConnectionFactory"/>.</param>
    /// <param name="name">The health check name. Optional. If <c>null</c> the type name 'rabbitmq' will be used for the name.</param>
    /// <param name="failureStatus">
    /// The <see cref="HealthStatus"/> that should be reported when the health check fails. Optional. If <c>null</c>, then
    /// the default status of <see cref="HealthStatus.Unhealthy"/> will be reported.
    /// </param>
    /// <param name="tags">A list of tags that can be used to filter health checks. Optional.</param>
    /// <param name="timeout">An optional <see cref="TimeSpan"/> representing the timeout of the check.</param>
    /// <returns>The value of <paramref name="builder"/>.</returns>
    public static IHealthChecksBuilder AddRabbitMQ(
        this IHealthChecksBuilder builder,
        object? serviceKey,
        string? name = default,
        HealthStatus? failureStatus = default,
        IEnumerable<string>? tags = default,
        TimeSpan? timeout = default)
        => builder.TryAddHealthCheckRegistration(new HealthCheckRegistration(name ?? "rabbitmq", serviceProvider =>
        {
            // Without a key the unkeyed registration is used; either way a missing factory throws
            // when the check is first created, not when it is registered.
            var connectionFactory = serviceKey is null ? serviceProvider.GetRequiredService<IRabbitMQConnectionFactory>() : serviceProvider.GetRequiredKeyedService<IRabbitMQConnectionFactory>(serviceKey);

            return new RabbitMQHealthCheck(connectionFactory!);
        }, failureStatus, tags, timeout));
}
