/*
 * Parses typed color text in hex, rgb()/rgba() or hsl()/hsla() notation into a hex string, and
 * formats a hex color as hex, CSS rgb or CSS hsl. TryParse picks a branch from the text's prefix.
 * The two function branches share TryReadComponents, which turns the bracketed arguments into
 * numbers marked with whether they had a percent sign.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Telvevan.Common.Helpers;

namespace Telvevan.Components.Inputs;

/// <summary>
/// Provides helper methods for Parsing and Formatting colors for TelleVo.
/// </summary>
internal static class HexeColorPickerHelper
{
    /// <summary>
    /// Commas, spaces and slashes all split components, so "rgb(255, 0, 0)" and "rgb(255 0 0 /
    /// 50%)" both give three channels, and the second also gives an alpha.
    /// </summary>
    private static readonly char[] COMPONENT_SEPARATORS = [',', ' ', '/'];

    public static bool TryParse( string text,
        bool allowAlpha,
        [NotNullWhen( true )] out string? hexColor )
    {
        hexColor = null;

        if ( string.IsNullOrWhiteSpace( text ) )
        {
            return false;
        }

        text = text.Trim();
        // The prefix test also matches "rgba" and "hsla"; text starting with neither is treated as
        // hex.
        string? parsed = text.StartsWith( "rgb", StringComparison.OrdinalIgnoreCase ) ? ParseRgbFunction( text )
            : text.StartsWith( "hsl", StringComparison.OrdinalIgnoreCase ) ? ParseHslFunction( text )
            : ParseHex( text );

        if ( parsed is null )
        {
            return false;
        }

        hexColor = ColorHelper.NormalizeHex( parsed, allowAlpha );

        return true;
    }

    public static string Format( string? hexColor,
        HexeColorFormat format )
    {
        // Any format other than Rgb or Hsl falls back to hex with alpha kept.
        return format switch
        {
            HexeColorFormat.Rgb => ColorHelper.ToCssRgb( hexColor ),
            HexeColorFormat.Hsl => ColorHelper.ToCssHsl( hexColor ),
            _ => ColorHelper.NormalizeHex( hexColor, true )
        };
    }

    private static string? ParseHex( string text )
    {
        // Every leading '#' is removed here, and a single one is added back on success.
        string hex = text.TrimStart( '#' );

        if ( hex.Length is not (3 or 4 or 6 or 8) )
        {
            return null;
        }

        foreach ( char c in hex )
        {
            if ( !char.IsAsciiHexDigit( c ) )
            {
                return null;
            }
        }

        return "#" + hex;
    }

    private static string? ParseRgbFunction( string text )
    {
        if ( !TryReadComponents( text, out ColorComponent[]? components ) || components.Length is not (3 or 4) )
        {
            return null;
        }

        // With no fourth component the color is opaque; "0.5" and "50%" both give 0.5.
        double alpha = components.Length == 4 ? ToUnitScale( components[3] ) : 1d;
        return ColorHelper.RgbaToHex( ToChannelScale( components[0] ), ToChannelScale( components[1] ), ToChannelScale( components[2] ), alpha );
    }

    private static string? ParseHslFunction( string text )
    {
        if ( !TryReadComponents( text, out ColorComponent[]? components ) || components.Length is not (3 or 4) )
        {
            return null;
        }

        // Percent signs are ignored here, so "hsl(120, 50%, 50%)" passes 120, 50 and 50. The
        // opaque hex result is rebuilt from its channels when an alpha is given.
        string hex = ColorHelper.NormalizeHex( ColorHelper.HslToHex( components[0].Value, components[1].Value, components[2].Value ), false );

        if ( components.Length == 3 )
        {
            return hex;
        }

        (double r, double g, double b, _) = ColorHelper.HexToRgba( hex );
        return ColorHelper.RgbaToHex( r, g, b, ToUnitScale( components[3] ) );
    }

    /// <summary>
    /// 255 gives 1; 50% becomes 127.5, then 0.5.
    /// </summary>
    private static double ToChannelScale( ColorComponent component ) => (component.HasPercent ? component.Value / 100d * 255d : component.Value) / 255d;

    private static double ToUnitScale( ColorComponent component ) => component.HasPercent ? component.Value / 100d : component.Value;

    private static bool TryReadComponents( string text, [NotNullWhen( true )] out ColorComponent[]? components )
    {
        components = null;

        int open = text.IndexOf( '(' );
        int close = text.LastIndexOf( ')' );

        // Fails when there is no '(' or when the last ')' comes before it; text outside the
        // brackets is ignored.
        if ( open < 0 || close < open )
        {
            return false;
        }

        string[] parts = text[(open + 1)..close]
            .Split( COMPONENT_SEPARATORS, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries );

        ColorComponent[] values = new ColorComponent[parts.Length];

        for ( int i = 0; i < parts.Length; i++ )
        {
            bool hasPercent = parts[i].EndsWith( '%' );
            string numberText = hasPercent ? parts[i][..^1] : parts[i];

            // Invariant culture keeps '.' as the decimal point, so a comma only ever separates
            // components.
            if ( !double.TryParse( numberText, NumberStyles.Float, CultureInfo.InvariantCulture, out double value ) )
            {
                return false;
            }

            values[i] = new ColorComponent( value, hasPercent );
        }

        components = values;
        return true;
    }

    private readonly record struct ColorComponent( double Value, bool HasPercent );
}
