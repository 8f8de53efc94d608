// Stands in for the package RabbitMQ.Client.OpenTelemetry, which no registry here serves. Only the
// member Telvevan.IntegrationEvents calls: AddRabbitMQInstrumentation. It subscribes the tracer to
// the ActivitySources of RabbitMQ.Client 7 and carries the trace context through the message
// headers with OpenTelemetry's default propagator (W3C trace context and baggage).
using System.Diagnostics;
using System.Text;
using OpenTelemetry;
using OpenTelemetry.Context.Propagation;
using RabbitMQ.Client;

namespace OpenTelemetry.Trace;

internal static class RabbitMQTracerProviderBuilderExtensions
{
    public static TracerProviderBuilder AddRabbitMQInstrumentation(this TracerProviderBuilder builder)
    {
        RabbitMQActivitySource.ContextInjector = InjectContext;
        RabbitMQActivitySource.ContextExtractor = ExtractContext;

        return builder.AddSource(RabbitMQActivitySource.PublisherSourceName, RabbitMQActivitySource.SubscriberSourceName);
    }

    private static void InjectContext(Activity activity, IDictionary<string, object?> headers)
    {
        Propagators.DefaultTextMapPropagator.Inject(new PropagationContext(activity.Context, Baggage.Current), headers,
            static (carrier, key, value) => carrier[key] = value);
    }

    private static ActivityContext ExtractContext(IReadOnlyBasicProperties properties)
    {
        // Header values arrive as AMQP long strings, that is UTF-8 bytes.
        var context = Propagators.DefaultTextMapPropagator.Extract(default, properties.Headers,
            static (carrier, key) => carrier is not null && carrier.TryGetValue(key, out var value) && value is not null
                ? [value is byte[] bytes ? Encoding.UTF8.GetString(bytes) : value.ToString()!]
                : []);

        Baggage.Current = context.Baggage;

        return context.ActivityContext;
    }
}
