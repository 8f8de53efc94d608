/*
 * Immutable value pairing an Id with a z-index, compared by value.
 */
namespace Telvevan.Components.Services.Overlap
{
    public readonly record struct ZIndexLease(string Id, int ZIndex);
}
