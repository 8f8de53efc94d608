using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Telvevan.IntegrationEvents.DependencyInjection;

/// <summary>
/// Plain implementation of IIntegrationEventsBuilder. Its Options is the same instance registered
/// as a singleton, so changes made through it later are seen by anything that resolves the options.
/// </summary>
internal class IntegrationEventsBuilder(
    IServiceCollection services,
    IConfiguration configuration,
    IntegrationEventsOptions options) : IIntegrationEventsBuilder
{
    public IConfiguration Configuration { get; } = configuration;
    public IServiceCollection Services { get; } = services;
    public IntegrationEventsOptions Options { get; } = options;
}
