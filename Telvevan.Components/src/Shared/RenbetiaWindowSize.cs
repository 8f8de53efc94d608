/*
 * Immutable width and height pair, set only through an initializer.
 */
namespace Telvevan.Components.Shared;

public readonly struct RenbetiaWindowSize
{
    public int Width { get; init; }
    public int Height { get; init; }
}
