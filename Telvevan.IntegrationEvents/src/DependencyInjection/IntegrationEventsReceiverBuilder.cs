using Microsoft.Extensions.DependencyInjection;

namespace Telvevan.IntegrationEvents.DependencyInjection;

/// <summary>
/// Holds the service collection so AddSubscription calls can chain after AddReceiver.
/// </summary>
internal class IntegrationEventsReceiverBuilder(IServiceCollection services) : IIntegrationEventsReceiverBuilder
{
    public IServiceCollection Services { get; } = services;
}
