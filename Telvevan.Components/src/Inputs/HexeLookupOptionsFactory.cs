/*
 * Creates lookup options through dependency injection, filling constructor arguments from the held
 * service provider, and lets the caller adjust the new instance before it is returned.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;

namespace Telvevan.Components.Inputs;

internal class HexeLookupOptionsFactory : IHexeLookupOptionsFactory
{
    private readonly IServiceProvider _serviceProvider;

    public HexeLookupOptionsFactory(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public TLookupOptions Create<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors)] TLookupOptions>(Action<TLookupOptions>? configure = null)
    {
        var hexeLookupOptions = ActivatorUtilities.CreateInstance<TLookupOptions>(_serviceProvider);

        // With no configure delegate, the instance keeps its constructor-set state.
        configure?.Invoke(hexeLookupOptions);

        return hexeLookupOptions;
    }
}
