namespace Telvevan.IntegrationEvents.Abstractions;

/// <summary>
/// Marks the receiver; disposing it closes its channel.
/// </summary>
internal interface IIntegrationEventReceiver : IAsyncDisposable
{
}
