/*
 * Builder returned by AddReceiver, so subscriptions chain only after a receiver exists.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Telvevan.IntegrationEvents.DependencyInjection;

public interface IIntegrationEventsReceiverBuilder
{
    IServiceCollection Services { get; }
}
