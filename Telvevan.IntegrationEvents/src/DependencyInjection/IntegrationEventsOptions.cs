/*
 * Option classes filled by the configure callback of AddIntegrationEventsCore. The root groups
 * bus, receiver and publisher settings and an optional replica lock callback. It also holds a JSON
 * serializer setup that starts from the shared defaults and gains one resolver per registered
 * event assembly.
 */
using Telvevan.Common.Serialization.Json;
using Telvevan.IntegrationEvents.Enums;
using Telvevan.IntegrationEvents.Models;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace Telvevan.IntegrationEvents.DependencyInjection;

public class IntegrationEventsOptions
{
    public IntegrationEventParticipantType ParticipantType { get; set; }
    public bool EnableHealthChecks { get; set; } = true;
    public bool EnableTracing { get; set; }
    public IntegrationEventsEventBusOptions EventBusOptions { get; } = new();
    public IntegrationEventsReceiverOptions ReceiverOptions { get; } = new();
    public IntegrationEventsPublisherOptions PublisherOptions { get; } = new();
    /// <returns>A tuple of acquire result and lock to be released.</returns>
    public delegate ValueTask<(bool Acquired, IAsyncDisposable? LockReleaser)> AcquireReplicaLockDelegate(IServiceProvider serviceProvider, CancellationToken cancellationToken);

    public AcquireReplicaLockDelegate? AcquireReplicaLock { get; set; }
    /// <summary>
    /// A separate instance built from the shared defaults, which RegisterTypes then extends.
    /// </summary>
    internal JsonSerializerOptions JsonSerializerOptions { get; } = new(HexeJsonSerializerOptions.Default);
    internal List<Assembly> EventTypeAssemblies { get; } = [];

    public void RegisterTypes(Assembly eventTypesAssembly, IJsonTypeInfoResolver eventTypesJsonTypeInfoResolver)
    {
        EventTypeAssemblies.Add(eventTypesAssembly);
        // Each call appends, so resolvers are consulted in registration order after those already
        // in the chain. Each resolver first passes through ApplyDefaults.
        JsonSerializerOptions.TypeInfoResolverChain.Add(HexeJsonSerializerOptions.ApplyDefaults(eventTypesJsonTypeInfoResolver));
    }
}

public class IntegrationEventsEventBusOptions
{
    public int RetryCount { get; set; } = 3;
    /// <summary>
    /// Internal, so callers cannot set it; AddIntegrationEventsCore fills it from telemetry
    /// attributes or a generated value.
    /// </summary>
    internal string? UniqueClientName { get; set; }
}

public class IntegrationEventsReceiverOptions
{
    /// <summary>
    /// A nullable ushort, so limits above 65535 cannot be expressed. Null is a separate choice from
    /// the default of 1000.
    /// </summary>
    public ushort? MaxPendingMessagesCount { get; set; } = 1000;
}

public class IntegrationEventsPublisherOptions
{
    /// <summary>
    /// Governs in AddPublisher whether the confirmation service exists. The interval, batch size,
    /// TTL and minimum age below default to one minute, 3000, one hour and 30 seconds.
    /// </summary>
    public bool CheckForPendingEvents { get; set; } = true;
    public TimeSpan Interval { get; set; } = TimeSpan.FromMinutes(1);
    public int BatchSize { get; set; } = 3000;
    public TimeSpan MessageTTL { get; set; } = TimeSpan.FromHours(1);
    public TimeSpan MinimumAgeBeforeRepublish { get; set; } = TimeSpan.FromSeconds(30);
}
