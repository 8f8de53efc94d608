/*
 * Publishes integration events to a RabbitMQ exchange and gathers the replies that participants
 * send back to this participant's reply queue. ConfigureAsync must run first: it opens the channel
 * that every other method uses, declares and binds the reply queue, and starts a consumer that
 * merges replies into IntegrationEventRepliesReceived, keyed by the event id carried in
 * CorrelationId. PublishAsync serializes an event once and sends it through a retry pipeline,
 * either once under the event name or once per flagged receiver with reply routing set.
 * ConfirmIntegrationEventRepliesAsync acknowledges handled reply deliveries and prunes the shared
 * entries, and a one-slot semaphore orders every change to those entries.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;
using Telvevan.Common.Hosting.Startup;
using Telvevan.IntegrationEvents.Abstractions;
using Telvevan.IntegrationEvents.DependencyInjection;
using Telvevan.IntegrationEvents.EventBus.RabbitMQ.Queue;
using Telvevan.IntegrationEvents.Enums;
using Telvevan.IntegrationEvents.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Polly;
using RabbitMQ.Client;
using System.Text.Json;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Exceptions;

namespace Telvevan.IntegrationEvents.EventBus.RabbitMQ;

internal sealed partial class RabbitMQIntegrationEventsPublisher : IIntegrationEventPublisher, IStartupConfigurable, IAsyncDisposable
{
    private readonly IServiceProvider _serviceProvider;
    private readonly IntegrationEventsOptions _options;
    private readonly ILogger _logger;
    /// <summary>
    /// Null until ConfigureAsync assigns it; PublishAsync, ConfirmIntegrationEventRepliesAsync and
    /// the reply consumer all use this one channel, so calling them before ConfigureAsync fails on
    /// the null-forgiving access.
    /// </summary>
    private IChannel? _channel;
    /// <summary>
    /// Derived once from the configured participant type. It serves as the queue name, the binding
    /// routing key and the ReplyTo value on targeted publishes, so receivers reply to the same
    /// queue this instance consumes.
    /// </summary>
    private readonly string _replyQueueName;
    private readonly ResiliencePipeline _resiliencePipeline;

    /// <summary>
    /// A count of one makes it a mutex. The dictionary is concurrent, but changes inside an
    /// IntegrationEventReply (adding tags, combining flags) are not atomic, so the consumer and the
    /// confirm path both take this before touching an entry.
    /// </summary>
    private readonly SemaphoreSlim _semaphoreSlim;
    /// <summary>
    /// Exposed so callers can read gathered replies and pass them back to
    /// ConfirmIntegrationEventRepliesAsync; each entry lists the delivery tags still awaiting
    /// acknowledgement and the participant flags seen so far.
    /// </summary>
    public ConcurrentDictionary<Guid, IntegrationEventReply> IntegrationEventRepliesReceived { get; }

    public RabbitMQIntegrationEventsPublisher(IServiceProvider serviceProvider, 
        IntegrationEventsOptions options,
        ILogger<RabbitMQIntegrationEventsPublisher> logger)
    {
        IntegrationEventRepliesReceived = new ConcurrentDictionary<Guid, IntegrationEventReply>();
        
        _serviceProvider = serviceProvider;
        _options = options;
        _logger = logger;
        _replyQueueName = options.ParticipantType.ToReplayQueueName();
        _resiliencePipeline = CreateResiliencePipeline(options.EventBusOptions.RetryCount);
        _semaphoreSlim = new SemaphoreSlim(1);
    }
    public async Task ConfigureAsync(CancellationToken cancellationToken)
    {
        // The true argument turns on publisher confirmations for this channel (see
        // CreateChannelAsync).
        _channel = await CreateChannelAsync(true, cancellationToken);
     
        await _channel.CreateQueueAsync(_replyQueueName, cancellationToken);
        // Binding with the queue name as routing key means only messages routed with that exact
        // key reach this reply queue.
        await _channel.QueueBindAsync(_replyQueueName, "telvevan-integration-events-exchange", _replyQueueName, null, false, cancellationToken);

        var consumer = new AsyncEventingBasicConsumer(_channel);
        // The handler never rethrows: invalid replies are logged and dropped without
        // acknowledgement, and any exception is logged in the catch below.
        consumer.ReceivedAsync += async (sender, eventArgs) =>
        {
            try{
                if (string.IsNullOrEmpty(eventArgs.BasicProperties.CorrelationId))
                {
                    Log.ReceivedReplyMessageWithMissingCorrelationId(_logger, _replyQueueName);
                    return;
                }

                if (!Guid.TryParse(eventArgs.BasicProperties.CorrelationId, out var integrationEventId))
                {
                    Log.ReceivedReplyMessageWithInvalidCorrelationId(_logger, _replyQueueName, eventArgs.BasicProperties.CorrelationId);
                    return;
                }

                // The header must exist, hold a boxed int, be positive and match a defined enum
                // value; anything else is rejected before it can reach the shared dictionary.
                if (eventArgs.BasicProperties.Headers == null ||
                    !eventArgs.BasicProperties.Headers.TryGetValue("participant-type",
                        out var participantValue) || participantValue is not int participantInt || participantInt <= 0
                    || !Enum.IsDefined((IntegrationEventParticipantType)participantInt))
                {
                    Log.ReceivedReplyMessageWithInvalidParticipant(_logger, _replyQueueName);
                    return;
                }

                var replyParticipantType = (IntegrationEventParticipantType)participantInt;
                    
                Log.ReceivedReplyMessage(_logger, _replyQueueName, replyParticipantType);

                // This uses the token passed to ConfigureAsync, so it applies to every later reply
                // and not just to setup.
                await _semaphoreSlim.WaitAsync(cancellationToken);
                try{
                    // Example: replies for one event from participant X (tag 5) and then Y (tag 7)
                    // first create an entry with tags [5] and type X, then merge it to tags [5, 7]
                    // and type X|Y.
                    if(!IntegrationEventRepliesReceived.TryGetValue(integrationEventId, out var replyMessage))
                        //add new reply to the list
                        IntegrationEventRepliesReceived[integrationEventId] = new IntegrationEventReply{
                            IntegrationEventId = integrationEventId, 
                            DeliveryTags = [eventArgs.DeliveryTag],
                            ParticipantType = replyParticipantType
                        };
                    else
                    {
                        //add the current message to the existing reply
                        replyMessage.DeliveryTags.Add(eventArgs.DeliveryTag);
                        replyMessage.ParticipantType |= replyParticipantType; //update the participant type
                    }
                }finally{
                    _semaphoreSlim.Release();
                }
            }catch(Exception ex)
            {
                Log.HandleReplyMessageError(_logger, ex, eventArgs.BasicProperties.CorrelationId, _replyQueueName);
            }
        };
        
        // Auto-acknowledge is off, so each reply stays unacknowledged on the broker until
        // ConfirmIntegrationEventRepliesAsync acks its delivery tag.
        await _channel.BasicConsumeAsync(_replyQueueName, false, string.Empty, false, false, null, consumer, cancellationToken);
    }
    public Task PublishAsync(IntegrationEvent integrationEvent, CancellationToken cancellationToken)
    {
        // Unspecified selects the plain broadcast branch below, with no correlation id or reply
        // queue, so no replies are expected.
        return PublishAsync(integrationEvent, IntegrationEventParticipantType.Unspecified, cancellationToken);
    }
    public async Task PublishAsync(IntegrationEvent integrationEvent, IntegrationEventParticipantType receivers, CancellationToken cancellationToken)
    {
        var eventName = integrationEvent.GetType().Name;
        // Serialized once, outside the retry pipeline, so every retry attempt sends the same
        // bytes.
        var body = SerializeMessage(integrationEvent);
        
        // A retry reruns the whole block, including the loop over receivers.
        await _resiliencePipeline.ExecuteAsync(async (token) =>
        {
            Log.PublishingEvent(_logger, eventName, integrationEvent.IntegrationEventId);
            
            // For targeted publishes, each defined flag other than Unspecified that is set in
            // receivers gets its own message. For example, receivers = A|B gives two publishes,
            // with routing keys A.ToRoutingKey(eventName) and B.ToRoutingKey(eventName), both
            // carrying the event id as CorrelationId.
            if(receivers != IntegrationEventParticipantType.Unspecified)
            {
                //publish the message to the exchange using the receivers as routing key (one per receiver)
                foreach (var receiver in Enum.GetValues<IntegrationEventParticipantType>().Where(type => type != IntegrationEventParticipantType.Unspecified))
                    if (receivers.HasFlag(receiver))
                        await _channel!.BasicPublishAsync(
                            exchange: "telvevan-integration-events-exchange",
                            routingKey: receiver.ToRoutingKey(eventName),
                            mandatory: false,
                            basicProperties: new BasicProperties
                            {
                                Persistent = true,
                                Expiration = _options.PublisherOptions.MessageTTL.TotalMilliseconds.ToString(),
                                CorrelationId = integrationEvent.IntegrationEventId.ToString(),
                                ReplyTo = _replyQueueName
                            },
                            body: body,
                            cancellationToken: token);
            }
            else
            {
                //publish the message to the exchange
                await _channel!.BasicPublishAsync(
                    exchange: "telvevan-integration-events-exchange",
                    routingKey: eventName,
                    mandatory: false,
                    basicProperties: new BasicProperties
                    {
                        Persistent = true,
                        Expiration = _options.PublisherOptions.MessageTTL.TotalMilliseconds.ToString()
                    },
                    body: body,
                    cancellationToken: token);
            }

        }, cancellationToken);
    }
    /// <summary>
    /// Each tag is acked on its own (multiple is false), before the semaphore is taken. The shared
    /// entry is then reduced. For example, an entry with tags [5, 7] confirmed with [5] keeps [7]
    /// and stays; a later confirm with [7] empties it and removes the entry.
    /// </summary>
    public async Task ConfirmIntegrationEventRepliesAsync(IntegrationEventReply[] integrationEventReplies, CancellationToken cancellationToken)
    {
        foreach (var integrationEventReply in integrationEventReplies)
        {
            foreach (var deliveryTag in integrationEventReply.DeliveryTags)
            {
                Log.SendingMessageAcknowledge(_logger, deliveryTag);
                await _channel!.BasicAckAsync(deliveryTag, false, cancellationToken);
            }
            
            await _semaphoreSlim.WaitAsync(cancellationToken);
            try{
                // An entry that is already gone is skipped; the continue still runs the finally
                // block, so the semaphore is released.
                if(!IntegrationEventRepliesReceived.TryGetValue(integrationEventReply.IntegrationEventId, out var reply))
                    continue;

                // For example, stored flags X|Y with confirmed flag X leave Y.
                reply.ParticipantType ^= integrationEventReply.ParticipantType; //remove confirmed participant type

                // Builds a new list that keeps only the tags not confirmed in this call.
                reply.DeliveryTags = [..reply.DeliveryTags.Except(integrationEventReply.DeliveryTags)];
                if (reply.DeliveryTags.Count == 0)
                {
                    IntegrationEventRepliesReceived.Remove(integrationEventReply.IntegrationEventId, out _);

                    Log.ManagedReplyMessage(_logger, integrationEventReply.IntegrationEventId);
                }
            }finally{
                _semaphoreSlim.Release();
            }
        }
    }
    /// <summary>
    /// Closes the channel only when it is open. The finally block disposes it even if closing
    /// throws, and does nothing when ConfigureAsync never ran.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        try
        {
            if (_channel is not null)
                if (_channel.IsOpen)
                    await _channel.CloseAsync();
        }
        finally
        {
            if (_channel is not null)
                await _channel.DisposeAsync();
        }
    }
    /// <summary>
    /// Retries only on broker-unreachable, socket and timeout exceptions; any other exception from
    /// a publish goes straight to the caller.
    /// </summary>
    private static ResiliencePipeline CreateResiliencePipeline(int retryCount)
    {
        // See https://www.pollydocs.org/strategies/retry.html
        var retryOptions = new Polly.Retry.RetryStrategyOptions
        {
            ShouldHandle = new PredicateBuilder().Handle<BrokerUnreachableException>().Handle<SocketException>().Handle<TimeoutException>(),
            MaxRetryAttempts = retryCount,
            DelayGenerator = (context) => ValueTask.FromResult(GenerateDelay(context.AttemptNumber))
        };
        
        return new ResiliencePipelineBuilder().AddRetry(retryOptions).Build();

        // The delay doubles with each attempt. Polly passes a zero-based attempt number, so a
        // retry count of 3 waits 1, 2 and then 4 seconds.
        static TimeSpan? GenerateDelay(int attempt)
        {
            return TimeSpan.FromSeconds(Math.Pow(2, attempt));
        }
    }
    private async ValueTask<IChannel> CreateChannelAsync(bool isConfirmMode,
        CancellationToken cancellationToken)
    {
        // The connection factory is resolved as a keyed service under "publisher" on every call.
        var rabbitMQConnectionFactory = _serviceProvider.GetRequiredKeyedService<IRabbitMQConnectionFactory>("publisher");
        var connection = await rabbitMQConnectionFactory.CreateAsync(cancellationToken);
        
        Log.CreatingChannel(_logger);
        // isConfirmMode is passed to both confirmation settings (enabled and tracked), and 1 is
        // the consumer dispatch concurrency, so reply handler calls on this channel run one at a
        // time.
        var channel = await connection.CreateChannelAsync(new CreateChannelOptions(isConfirmMode, isConfirmMode, null, 1), cancellationToken);
        await channel.SetupChannelAsync(cancellationToken: cancellationToken);
        return channel;
    }
    [UnconditionalSuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "The 'JsonSerializer.IsReflectionEnabledByDefault' feature switch, which is set to false by default for trimmed .NET apps, ensures the JsonSerializer doesn't use Reflection.")]
    [UnconditionalSuppressMessage("AOT", "IL3050:RequiresDynamicCode", Justification = "See above.")]
    private byte[] SerializeMessage(IntegrationEvent @event)
    {
        // Uses the runtime type, not IntegrationEvent, so properties declared on derived events
        // are included in the payload.
        return JsonSerializer.SerializeToUtf8Bytes(@event, @event.GetType(), _options.JsonSerializerOptions);
    }

    private static partial class Log
    {
        /// <summary>
        /// Source-generated logging methods, one for each point in the flow above where this class
        /// logs.
        /// </summary>
        [Microsoft.Extensions.Logging.LoggerMessage(Level = LogLevel.Warning, Message = "Received a reply message to the reply queue '{replyQueueName}' without correlation identifier. Message will be ignored.")]
        public static partial void ReceivedReplyMessageWithMissingCorrelationId(ILogger logger, string replyQueueName);
        [Microsoft.Extensions.Logging.LoggerMessage(Level = LogLevel.Warning, Message = "Received a reply message to the reply queue '{replyQueueName}' with a correlation identifier '{correlationId}' that cannot be parsed. Message will be ignored.")]
        public static partial void ReceivedReplyMessageWithInvalidCorrelationId(ILogger logger, string replyQueueName, string correlationId);
        [Microsoft.Extensions.Logging.LoggerMessage(Level = LogLevel.Warning, Message = "Received a reply message into the reply queue '{replyQueueName}' without/invalid participant type specified in headers. Message will be ignored.")]
        public static partial void ReceivedReplyMessageWithInvalidParticipant(ILogger logger, string replyQueueName);
        [Microsoft.Extensions.Logging.LoggerMessage(Level = LogLevel.Trace, Message = "Received a reply message into the reply queue '{replyQueueName}' from participant '{replyParticipantType}'")]
        public static partial void ReceivedReplyMessage(ILogger logger, string replyQueueName, IntegrationEventParticipantType replyParticipantType);
        [Microsoft.Extensions.Logging.LoggerMessage(Level = LogLevel.Error, Message = "An error occurred during handle a reply message with correlation id '{correlationId}' of the queue '{replyQueueName}'")]
        public static partial void HandleReplyMessageError(ILogger logger, Exception ex, string correlationId, string replyQueueName);
        [Microsoft.Extensions.Logging.LoggerMessage(Level = LogLevel.Trace, Message = "Publishing event name '{eventName}' ({integrationEventId}) to RabbitMQ")]
        public static partial void PublishingEvent(ILogger logger, string eventName, Guid integrationEventId);
        [Microsoft.Extensions.Logging.LoggerMessage(Level = LogLevel.Trace, Message = "Creating RabbitMQ channel")]
        public static partial void CreatingChannel(ILogger logger);
        [Microsoft.Extensions.Logging.LoggerMessage(Level = LogLevel.Trace, Message = "Sending message acknowledge for reply message with delivery tag '{deliveryTag}' to RabbitMQ")]
        public static partial void SendingMessageAcknowledge(ILogger logger, ulong deliveryTag);
        [Microsoft.Extensions.Logging.LoggerMessage(Level = LogLevel.Trace, Message = "Managed a received reply message for integration event '{integrationEventId}', no more delivery tags to aknowledge")]
        public static partial void ManagedReplyMessage(ILogger logger, Guid integrationEventId);
    }
}
