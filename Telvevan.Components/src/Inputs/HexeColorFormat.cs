/*
 * Three color notations: Hex, Rgb and Hsl, values 0 to 2.
 */
namespace Telvevan.Components.Inputs;

public enum HexeColorFormat
{
    Hex,
    Rgb,
    Hsl,
}
