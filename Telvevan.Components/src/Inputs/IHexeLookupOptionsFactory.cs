/*
 * Contract for creating lookup options, with an optional configure callback.
 */
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Inputs;

public interface IHexeLookupOptionsFactory
{
    /// <summary>
    /// The attribute keeps TLookupOptions' public constructors when trimming.
    /// </summary>
    TLookupOptions Create<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors)] TLookupOptions>(
        Action<TLookupOptions>? configure = null);
}
