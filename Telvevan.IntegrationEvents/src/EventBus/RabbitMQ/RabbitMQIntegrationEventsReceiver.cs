/*
 * Runs as a hosted background consumer for integration events. On start it connects through the
 * "receiver"-keyed connection factory and opens one channel. It then declares this participant's
 * queue, starts a manual-ack consumer, and binds the queue to the shared exchange for every
 * subscribed event name. Each delivery is resolved by routing key to a registered event type,
 * deserialized from UTF-8 JSON, and passed to the handlers keyed by that type inside a new DI
 * scope. The message is then acked, and a reply is published if it carries ReplyTo. The channel is
 * held in a field shared by the delivery handler and DisposeAsync.
 */
using Telvevan.IntegrationEvents.Abstractions;
using Telvevan.IntegrationEvents.DependencyInjection;
using Telvevan.IntegrationEvents.Enums;
using Telvevan.IntegrationEvents.EventBus.RabbitMQ.Queue;
using Telvevan.IntegrationEvents.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Telvevan.IntegrationEvents.EventBus.RabbitMQ;

internal sealed partial class RabbitMQIntegrationEventsReceiver : BackgroundService, IIntegrationEventReceiver
{
    readonly ILogger _logger;
    readonly IServiceProvider _serviceProvider;
    readonly IntegrationEventsOptions _options;
    readonly EventBusSubscriptionInfo _eventBusSubscriptionInfo;
    /// <summary>
    /// Set in ExecuteAsync before consuming starts, which is why ProcessMessageAsync uses it with
    /// the null-forgiving operator; it stays null if ExecuteAsync returns early, and DisposeAsync
    /// allows for that.
    /// </summary>
    IChannel? _channel;

    public RabbitMQIntegrationEventsReceiver(
        IServiceProvider serviceProvider,
        IntegrationEventsOptions options,
        IOptions<EventBusSubscriptionInfo> eventBusSubscriptionInfo,
        ILogger<RabbitMQIntegrationEventsReceiver> logger)
    {
        _logger = logger;
        _serviceProvider = serviceProvider;
        _options = options;
        _eventBusSubscriptionInfo = eventBusSubscriptionInfo.Value;
    }

    protected override async Task ExecuteAsync(CancellationToken cancellationToken)
    {
        // With no subscriptions the method returns before connecting, so no queue is declared and
        // nothing is consumed.
        if (_eventBusSubscriptionInfo.EventTypes.Count == 0)
        {
            Log.NoSubscriptionRegistered(_logger);
            return; // No subscription has been registered.
        }

        Log.StartingConnection(_logger);

        IConnection connection = await _serviceProvider
            .GetRequiredKeyedService<IRabbitMQConnectionFactory>("receiver")
            .CreateAsync(cancellationToken);

        Log.CreatingChannel(_logger);
        IChannel channel = await connection.CreateChannelAsync(null, cancellationToken);
        _channel = channel;

        await channel.SetupChannelAsync(_options.ReceiverOptions.MaxPendingMessagesCount, cancellationToken);

        // The queue name depends only on ParticipantType.
        string queueName = _options.ParticipantType.ToQueueName();

        await channel.CreateQueueAsync(queueName, cancellationToken);

        Log.StartingConsumer(_logger);

        var consumer = new AsyncEventingBasicConsumer(channel);
        // The sender is ignored and the host's stopping token is passed on, so handlers observe
        // shutdown.
        consumer.ReceivedAsync += (sender, eventArgs)
            => ProcessMessageAsync(eventArgs, cancellationToken);

        // Arguments in order: autoAck false, so every delivery must be acked or nacked in
        // ProcessMessageAsync; an empty consumer tag; noLocal false; exclusive false; no extra
        // arguments.
        await channel.BasicConsumeAsync(
            queueName,
            false,
            string.Empty,
            false,
            false,
            null,
            consumer,
            cancellationToken);

        // Each event name gets two bindings, its plain name and the participant-specific key from
        // ToRoutingKey, so three subscribed events give six bind calls.
        var bindCount = _eventBusSubscriptionInfo.EventTypes.Count * 2;
        var bindTasks = new List<Task>(bindCount);

        foreach (var (eventName, _) in _eventBusSubscriptionInfo.EventTypes)
        {
            bindTasks.Add(channel.QueueBindAsync(
                queueName,
                RabbitMQOptions.Constants.EXCHANGE_NAME,
                routingKey: eventName,
                cancellationToken: cancellationToken));

            bindTasks.Add(channel.QueueBindAsync(
                queueName,
                RabbitMQOptions.Constants.EXCHANGE_NAME,
                routingKey: _options.ParticipantType.ToRoutingKey(eventName),
                cancellationToken: cancellationToken));
        }

        // The binds run concurrently after the consumer has started; if any bind fails,
        // ExecuteAsync faults with the consumer still attached.
        await Task.WhenAll(bindTasks);
    }

    /// <summary>
    /// The channel is closed only if still open, and the finally block disposes it even when
    /// closing throws.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        try
        {
            if (_channel is not null && _channel.IsOpen)
            {
                await _channel.CloseAsync();
            }
        }
        finally
        {
            if (_channel is not null)
            {
                await _channel.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Handles one delivery. Unknown event names, deserialization errors and handler failures all
    /// end in a nack without requeue. Only full success is acked.
    /// </summary>
    async Task ProcessMessageAsync(BasicDeliverEventArgs eventArgs, CancellationToken cancellationToken)
    {
        var message = Encoding.UTF8.GetString(eventArgs.Body.Span);
        var eventName = eventArgs.RoutingKey;

        // A routing key is cut at its first '|', so "OrderCreated|x" resolves as "OrderCreated".
        var separatorIndex = eventName.IndexOf('|');

        if (separatorIndex != -1)
        {
            eventName = eventName[..separatorIndex];
        }

        // Records whether the ack went through, so the catch block never nacks a tag that is
        // already acked.
        var acked = false;

        try
        {
            Log.ProcessingMessage(_logger, eventName);

            // An unknown event name is nacked without requeue, so the message does not stay
            // unacknowledged and hold a prefetch slot.
            if (!_eventBusSubscriptionInfo.EventTypes.TryGetValue(eventName, out var eventType))
            {
                Log.ResolveEventTypeError(_logger, eventName);
                await _channel!.BasicNackAsync(eventArgs.DeliveryTag, false, false, cancellationToken);
                return;
            }

            var integrationEvent = DeserializeMessage(message, eventType);

            // A new scope per message keeps scoped handler dependencies apart between messages; it
            // is disposed when the try block ends, after the ack and any reply.
            using var scope = _serviceProvider.CreateScope();

            var handlers = scope.ServiceProvider
                .GetKeyedServices<IIntegrationEventHandler>(eventType)
                .ToArray();

            // A single handler is awaited directly. Several handlers run concurrently on the same
            // event instance, and any exception is rethrown here, so the message is nacked. With
            // zero handlers Parallel.ForEachAsync completes at once and the message is still
            // acked.
            if (handlers.Length == 1)
            {
                await handlers[0].HandleAsync(integrationEvent, cancellationToken);
            }
            else
            {
                await Parallel.ForEachAsync(handlers, cancellationToken, (handler, ct) =>
                {
                    return handler.HandleAsync(integrationEvent, ct);
                });
            }

            // Acked only after every handler has succeeded; multiple is false, so only this
            // delivery tag is acknowledged.
            await _channel!.BasicAckAsync(eventArgs.DeliveryTag, false, cancellationToken);
            acked = true;

            // The reply goes to the same exchange with ReplyTo as the routing key, an empty body,
            // the copied correlation id and a participant-type header. Because it is sent after
            // the ack, a failed reply is only logged.
            if (!string.IsNullOrEmpty(eventArgs.BasicProperties.ReplyTo))
            {
                Log.SendingReplyMessage(_logger, eventArgs.BasicProperties.ReplyTo, eventArgs.BasicProperties.CorrelationId!);
                await _channel!.BasicPublishAsync(
                    RabbitMQOptions.Constants.EXCHANGE_NAME,
                    eventArgs.BasicProperties.ReplyTo!,
                    false,
                    new BasicProperties()
                    {
                        Persistent = true,
                        CorrelationId = eventArgs.BasicProperties.CorrelationId,
                        Headers = new Dictionary<string, object?>()
                        {
                            ["participant-type"] = (int)_options.ParticipantType
                        }
                    },
                    body: default,
                    cancellationToken: cancellationToken);
            }

        }
        catch (Exception ex)
        {
            Log.ProcessMessageError(_logger, ex, message);

            // Requeue is false, so a failed message is not redelivered to this queue. A message
            // already acked (only its reply failed) is not nacked, as the broker would close the
            // channel for the unknown delivery tag.
            if (!acked)
            {
                await _channel!.BasicNackAsync(eventArgs.DeliveryTag, false, false, cancellationToken);
            }
        }
    }

    /// <summary>
    /// Deserializes into the runtime type resolved from the subscription, using the receiver's
    /// serializer options. A type that does not derive from IntegrationEvent throws
    /// InvalidCastException, which ProcessMessageAsync catches and nacks.
    /// </summary>
    [UnconditionalSuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "The 'JsonSerializer.IsReflectionEnabledByDefault' feature switch, which is set to" +
            " false by default for trimmed .NET apps, ensures the JsonSerializer doesn't use Reflection.")]
    [UnconditionalSuppressMessage("AOT", "IL3050:RequiresDynamicCode", Justification = "See above.")]
    IntegrationEvent DeserializeMessage(string message, Type eventType)
    {
        return (IntegrationEvent)JsonSerializer.Deserialize(message, eventType, _options.JsonSerializerOptions)!;
    }

    static partial class Log
    {
        /// <summary>
        /// The LoggerMessage source generator produces these partial methods, binding each template
        /// placeholder to the parameter of the same name.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Warning, Message = "No subscription registered through 'IIntegrationEventsReceiverBuilderExtensions.AddSubscription()' method. Receiver service will not start.")]
        public static partial void NoSubscriptionRegistered(ILogger logger);

        [LoggerMessage(Level = LogLevel.Trace, Message = $"Starting RabbitMQ connection on a background thread.")]
        public static partial void StartingConnection(ILogger logger);

        [LoggerMessage(Level = LogLevel.Trace, Message = "Creating RabbitMQ consumer channel")]
        public static partial void CreatingChannel(ILogger logger);

        [LoggerMessage(Level = LogLevel.Trace, Message = "Starting RabbitMQ basic consumer")]
        public static partial void StartingConsumer(ILogger logger);

        [LoggerMessage(Level = LogLevel.Trace, Message = "Processing RabbitMQ message for event name '{eventName}'")]
        public static partial void ProcessingMessage(ILogger logger, string eventName);

        [LoggerMessage(Level = LogLevel.Error, Message = "Unable to resolve event type for event name '{eventName}'")]
        public static partial void ResolveEventTypeError(ILogger logger, string eventName);


        [LoggerMessage(Level = LogLevel.Trace, Message = "Sending a RabbitMQ reply message to the reply queue '{replyQueueName}' with correlation identifier '{correlationId}'")]
        public static partial void SendingReplyMessage(ILogger logger, string replyQueueName, string correlationId);

        [LoggerMessage(Level = LogLevel.Error, Message = "An error occurred during process RabbitMQ message. Message: {message}")]
        public static partial void ProcessMessageError(ILogger logger, Exception ex, string message);
    }

}
