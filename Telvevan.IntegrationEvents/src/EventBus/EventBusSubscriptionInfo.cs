namespace Telvevan.IntegrationEvents.EventBus;

/// <summary>
/// The subscribed event types, keyed by their short type name (the event name).
/// </summary>
internal class EventBusSubscriptionInfo
{
    public Dictionary<string, Type> EventTypes { get; } = [];
}
