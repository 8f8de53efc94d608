/*
 * Hands out RabbitMQ connections one caller at a time, reusing the first open connection unless a
 * new one is required. New connections go through a Polly pipeline that retries socket and
 * broker-unreachable failures with exponential backoff. Every connection made is kept in a list so
 * DisposeAsync can close and dispose them all. The single semaphore guards both the list and
 * connection creation.
 */
using Microsoft.Extensions.Logging;
using Polly;
using System.Net.Sockets;
using RabbitMQ.Client;
using RabbitMQ.Client.Exceptions;

namespace Telvevan.IntegrationEvents.EventBus.RabbitMQ.Queue;

internal class RabbitMQConnectionFactory(
    IConnectionFactory connectionFactory,
    ILogger<RabbitMQConnectionFactory> logger,
    RabbitMQOptions options) : IRabbitMQConnectionFactory, IAsyncDisposable
{
    private readonly IConnectionFactory _connectionFactory = connectionFactory;
    private readonly ILogger<RabbitMQConnectionFactory> _logger = logger;
    private readonly RabbitMQOptions _options = options;
    /// <summary>
    /// Grows with every new connection. Closed entries stay in the list and are skipped on reuse
    /// until disposal.
    /// </summary>
    private readonly List<IConnection> _connections = [];
    private readonly SemaphoreSlim _semaphore = new(1);

    public ValueTask<IConnection> CreateAsync(CancellationToken cancellationToken)
    {
        return CreateAsync(false, cancellationToken);
    }

    public async ValueTask<IConnection> CreateAsync(bool requireNew, CancellationToken cancellationToken)
    {
        // Serializes callers, so two concurrent first calls cannot both open a connection.
        await _semaphore.WaitAsync(cancellationToken);

        try
        {
            // Returns the first open connection in creation order. If none is open, or requireNew
            // is set, a new one is created.
            if (!requireNew && _connections.Count > 0)
            {
                foreach (var existingConnection in _connections)
                {
                    if (existingConnection.IsOpen)
                    {
                        return existingConnection;
                    }
                }
            }

            var connectionPipeline = new ResiliencePipelineBuilder();

            // Zero or less means a single attempt with no retry. With a 2 second base and
            // exponential backoff, three retries wait 2, 4 and 8 seconds. Other exception types
            // propagate at once.
            if (_options.MaxConnectRetryCount > 0)
                connectionPipeline.AddRetry(new()
                {
                    ShouldHandle = args => args.Outcome.Exception switch
                    {
                        SocketException or BrokerUnreachableException => PredicateResult.True(),
                        _ => PredicateResult.False(),
                    },
                    BackoffType = DelayBackoffType.Exponential,
                    MaxRetryAttempts = _options.MaxConnectRetryCount,
                    Delay = TimeSpan.FromSeconds(2),
                });

            if (_logger.IsEnabled(LogLevel.Trace))
            {
                _logger.LogTrace("Creating RabbitMQ connection.");
            }

            // The token reaches both the waits between retries and each connection attempt.
            var connection = await connectionPipeline.Build().ExecuteAsync(async (connectionFactory, cancellationToken) =>
            {
                return await connectionFactory.CreateConnectionAsync(cancellationToken);
            }, _connectionFactory, cancellationToken);

            // Stored only after success. A failure propagates, and the semaphore is still released
            // in finally.
            _connections.Add(connection);

            return connection;
        }
        finally
        {
            _semaphore.Release();
        }
    }

    /// <summary>
    /// Closes each open connection and disposes every one, even when closing throws. It then
    /// disposes the semaphore, so CreateAsync cannot be used afterwards.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        foreach (var connection in _connections)
        {
            try
            {
                if (connection.IsOpen)
                {
                    await connection.CloseAsync();
                }
            }
            finally
            {
                connection.Dispose();
            }
        }

        _connections.Clear();

        _semaphore.Dispose();
    }
}
