/*
 * Reports RabbitMQ healthy when the factory yields a connection and a channel can be opened on it.
 * Any exception becomes the registration's failure status, with the exception attached.
 */
using Telvevan.IntegrationEvents.EventBus.RabbitMQ.Queue;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace Telvevan.IntegrationEvents.EventBus.RabbitMQ.HealthChecks;

public class RabbitMQHealthCheck(IRabbitMQConnectionFactory connectionFactory) : IHealthCheck
{
    private readonly IRabbitMQConnectionFactory _connectionFactory = connectionFactory;

    public async Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        try
        {
            var connection = await _connectionFactory.CreateAsync(cancellationToken);
            // Only the channel is disposed. The connection comes from the factory, which reuses
            // open connections and disposes them itself.
            using var channel = await connection.CreateChannelAsync(cancellationToken: cancellationToken);
            return HealthCheckResult.Healthy();
        }
        catch (Exception ex)
        {
            return new HealthCheckResult(context.Registration.FailureStatus, exception: ex);
        }
    }
}
