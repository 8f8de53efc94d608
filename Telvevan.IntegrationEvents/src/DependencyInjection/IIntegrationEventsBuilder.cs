/*
 * Builder returned by AddIntegrationEventsCore, holding the configuration, services and options
 * that later extension calls read.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Telvevan.IntegrationEvents.DependencyInjection;

public interface IIntegrationEventsBuilder
{
    IConfiguration Configuration { get; }
    IServiceCollection Services { get; }
    internal IntegrationEventsOptions Options { get; }
}
