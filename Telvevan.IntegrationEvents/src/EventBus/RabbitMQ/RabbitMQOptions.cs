namespace Telvevan.IntegrationEvents.EventBus.RabbitMQ;

public class RabbitMQOptions
{
    /// <summary>
    ///   Defines whether enable tracing on all RabbitMQ instances globally.
    /// </summary>
    /// <value> Default is false. </value>
    /// <remarks> This requires all binary dependencies to be available. </remarks>
    public bool EnableTracing { get; set; }

    /// <summary>
    /// Parsed connection URI; internal so callers only set it through the connection string.
    /// </summary>
    internal RabbitMQUri Uri { get; set; }

    /// <summary>
    ///   The maximum number of retry attempts when making a connection to the broker, such as during the service startup.
    /// </summary>
    /// <value>
    ///  Set to 0 to disable the <i>retry</i> mechanism. Default is 5.
    /// </value>
    public int MaxConnectRetryCount { get; set; } = 5;

    /// <summary>
    ///   Defines whether enable health checks on all RabbitMQ instances globally.
    /// </summary>
    /// <value> Default is true. </value>
    /// <remarks> This requires all binary dependencies to be available. </remarks>
    public bool EnableHealthChecks { get; set; } = true;

    /// <summary>
    /// KEYED_RECEIVER_CONNECTION_KEY must match the key the receiver resolves its connection
    /// factory with.
    /// </summary>
    internal static class Constants
    {
        public const string KEYED_RECEIVER_CONNECTION_KEY = "receiver";
        public const string KEYED_PUBLISHER_CONNECTION_KEY = "publisher";
        public const string HEALTH_CHECK_NAME = "rabbitmq";
        /// <summary>
        /// Receiver bindings, replies and publishing all share this single exchange.
        /// </summary>
        public const string EXCHANGE_NAME = "telvevan-integration-events-exchange";

        public const string PARTICIPANT_TYPE_HEADER_NAME = "participant-type";
    }
}
