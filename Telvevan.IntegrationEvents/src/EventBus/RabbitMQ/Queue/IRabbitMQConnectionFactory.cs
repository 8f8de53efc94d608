/*
 * Connection source; the requireNew overload lets callers ask for a fresh connection instead of a
 * reused one.
 */
using RabbitMQ.Client;

namespace Telvevan.IntegrationEvents.EventBus.RabbitMQ.Queue;

public interface IRabbitMQConnectionFactory
{
    ValueTask<IConnection> CreateAsync(CancellationToken cancellationToken);
    ValueTask<IConnection> CreateAsync(bool requireNew, CancellationToken cancellationToken);
}
