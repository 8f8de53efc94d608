/*
 * Extension helpers that prepare a channel. They set an optional prefetch limit, declare the
 * durable direct exchange for integration events, and declare queues.
 */
using RabbitMQ.Client;

namespace Telvevan.IntegrationEvents.EventBus.RabbitMQ.Queue;

internal static class RabbitMQQueueHelper
{
    public static async Task SetupChannelAsync(this IChannel channel, ushort? prefetchCount = null, CancellationToken cancellationToken = default)
    {
        if (prefetchCount is not null)
        {
            // A prefetchSize of 0 means no byte limit, and global false applies the count per
            // consumer on this channel.
            await channel.BasicQosAsync(prefetchSize: 0, prefetchCount: prefetchCount.Value, global: false, cancellationToken);
        }

        // Declaring is idempotent, so every channel can repeat it while the arguments match. A
        // differing existing declaration makes the broker close the channel with an error.
        await channel.ExchangeDeclareAsync("telvevan-integration-events-exchange", "direct", durable: true, cancellationToken: cancellationToken);
    }

    public static Task CreateQueueAsync(this IChannel channel, string queueName, CancellationToken cancellationToken)
    {
        return CreateQueueAsync(channel, queueName, durable: true, cancellationToken);
    }

    public static async Task CreateQueueAsync(this IChannel channel, string queueName, bool durable, CancellationToken cancellationToken)
    {
        // Queues are never exclusive or auto-deleted; only durability varies, and it defaults to
        // durable in the short overload.
        await channel.QueueDeclareAsync(queue: queueName, durable: durable, exclusive: false, autoDelete: false, cancellationToken: cancellationToken);
    }
}
