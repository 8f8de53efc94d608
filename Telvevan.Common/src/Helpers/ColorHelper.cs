using System;
using System.Globalization;
using System.Linq;

namespace Telvevan.Common.Helpers;

public static class ColorHelper
{
    // Defined hex for colors white and black ("#ffffff" and "#000000", respectively)
    public const string WHITE_HEX = "#ffffff";
    public const string BLACK_HEX = "#000000";

    public static string VaryColorSaturation(string hexColor, double varyPercentage) =>
        VaryHslColorComponent(hexColor, varySaturationPercentage: varyPercentage);

    public static double GetColorSaturation(string hexColor)
    {
        (byte r, byte g, byte b, _) = ParseHexColor(hexColor);
        return GetSaturation(r, g, b);
    }

    public static string VaryColorHue(string hexColor, double varyDelta) =>
        VaryHslColorComponent(hexColor, varyHueDelta: varyDelta);

    public static double ShiftHue(double hue, double degrees) =>
        ((hue + degrees) % 360 + 360) % 360;

    public static double GetColorHue(string hexColor)
    {
        (byte r, byte g, byte b, _) = ParseHexColor(hexColor);
        return GetHue(r, g, b);
    }

    public static string VaryColorBrightness(string hexColor, double varyPercentage) =>
        VaryHslColorComponent(hexColor, varyBrightnessPercentage: varyPercentage);

    public static double GetColorBrightness(string hexColor)
    {
        (byte r, byte g, byte b, _) = ParseHexColor(hexColor);
        return GetBrightness(r, g, b);
    }

    public static string HslToHex(double hue, double saturation, double luminance)
    {
        saturation = saturation / 100;
        luminance = luminance / 100;

        // Inputs are percentages 0–100 and are not clamped; values outside that range produce
        // channels that can fall outside 0–255.
        double chroma = saturation * Math.Min(luminance, 1 - luminance);

        // Hue must already be non-negative; a negative hue gives a negative remainder here and
        // wrong channel values.
        double ApplyHue(double colorBlock) => (colorBlock + hue / 30) % 12;
        // Closed-form HSL-to-RGB: each channel starts at block 0, 8 or 4 (red, green, blue) on a
        // 12-block hue wheel, and the clamp to [-1, 1] builds the trapezoid; e.g. hue 0, s 100, l
        // 50 gives red 255, green 0, blue 0.
        int GetHexColorPart(double startingBlock) => (int)Math.Round(255 * (luminance - chroma * Math.Max(-1, Math.Min(ApplyHue(startingBlock) - 3, Math.Min(9 - ApplyHue(startingBlock), 1)))));

        // Channels are written in uppercase here, unlike the lowercase output of RgbToHex and
        // NormalizeHex.
        return $"#{FormatHexColorPart(GetHexColorPart(0))}{FormatHexColorPart(GetHexColorPart(8))}{FormatHexColorPart(GetHexColorPart(4))}";
    }

    /// <summary>HSV (Hue 0–359.99…, Saturation 0–100, Value 0–100).</summary>
    public static (double Hue, double Saturation, double Value) HexToHsv(string hexColor)
    {
        (byte r, byte g, byte b, _) = ParseHexColor(hexColor);
        double rn = r / 255.0;
        double gn = g / 255.0;
        double bn = b / 255.0;
        double maxC = Math.Max(rn, Math.Max(gn, bn));
        double minC = Math.Min(rn, Math.Min(gn, bn));
        double delta = maxC - minC;
        double hue = GetHueFromRgb(rn, gn, bn, maxC, delta);
        double sat = maxC <= 0d ? 0d : delta / maxC;
        return (hue, sat * 100d, maxC * 100d);
    }

    public static string HsvToHex(double hue, double saturation, double value)
    {
        // Same wrap as ShiftHue so negative hues map into [0, 360) before sector selection.
        hue = ((hue % 360) + 360) % 360;
        saturation = Math.Clamp(saturation, 0d, 100d) / 100d;
        value = Math.Clamp(value, 0d, 100d) / 100d;
        double c = value * saturation;
        double h6 = hue / 60d;
        double x = c * (1 - Math.Abs((h6 % 2) - 1));
        double m = value - c;
        (double r, double g, double b) = h6 switch
        {
            < 1 => (c, x, 0d),
            < 2 => (x, c, 0d),
            < 3 => (0d, c, x),
            < 4 => (0d, x, c),
            < 5 => (x, 0d, c),
            _ => (c, 0d, x),
        };
        return RgbToHex(r + m, g + m, b + m);
    }

    /// <summary>Canonical HSL from sRGB (hue 0–360, saturation/luminance 0–100).</summary>
    public static (double Hue, double Saturation, double Luminance) HexToHsl(string hexColor)
    {
        (byte r, byte g, byte b, _) = ParseHexColor(hexColor);
        double rn = r / 255.0;
        double gn = g / 255.0;
        double bn = b / 255.0;
        double maxC = Math.Max(rn, Math.Max(gn, bn));
        double minC = Math.Min(rn, Math.Min(gn, bn));
        double delta = maxC - minC;
        double hue = GetHueFromRgb(rn, gn, bn, maxC, delta);
        double luminance = (maxC + minC) / 2.0;
        double denom = 1.0 - Math.Abs(2.0 * luminance - 1.0);
        // Both guards avoid dividing by zero: grey gives delta 0, pure black or white gives denom
        // 0.
        double saturation = delta <= 0d || denom <= 0d ? 0d : delta / denom;
        // Clamp absorbs floating error that can push saturation just above 1 for near-extreme
        // lightness.
        return (hue, Math.Clamp(saturation, 0d, 1d) * 100.0, luminance * 100.0);
    }

    private static double GetHueFromRgb(double red, double green, double blue, double max, double delta)
    {
        if (delta <= 0d)
        {
            return 0d;
        }

        double hue;
        if (max == red)
        {
            // The % 6 keeps the red-sector result in (-6, 6); a negative value is lifted by the
            // final +360.
            hue = 60 * (((green - blue) / delta) % 6);
        }
        else if (max == green)
        {
            hue = 60 * (((blue - red) / delta) + 2);
        }
        else
        {
            hue = 60 * (((red - green) / delta) + 4);
        }

        return hue < 0 ? hue + 360 : hue;
    }

    public static string GetForegroundColorFromBackground(string backgroundHexColor, string darkForegroundHexColor = BLACK_HEX, string lightForegroundHexColor = WHITE_HEX)
    {
        double luma = GetLuma(backgroundHexColor);
        // Uses perceptual luma from gamma-encoded channels, not WCAG luminance, so the 0.6 cutoff
        // does not correspond to a contrast ratio.
        return luma > 0.6 ? darkForegroundHexColor : lightForegroundHexColor;
    }

    public static double GetLuma(string hexColor)
    {
        (byte r, byte g, byte b, _) = ParseHexColor(hexColor);
        return 0.2126 * (r / 255.0) + 0.7152 * (g / 255.0) + 0.0722 * (b / 255.0);
    }

    /// <summary>WCAG 2.1 relative luminance of an sRGB hex color (in 0–1 linear space).</summary>
    public static double GetRelativeLuminance(string hexColor)
    {
        (byte r, byte g, byte b, _) = ParseHexColor(hexColor);
        return 0.2126 * SrgbToLinear(r / 255.0)
             + 0.7152 * SrgbToLinear(g / 255.0)
             + 0.0722 * SrgbToLinear(b / 255.0);
    }

    /// <summary>WCAG 2.1 contrast ratio between two colors: (lighter + 0.05) / (darker + 0.05), in [1, 21].</summary>
    public static double GetContrastRatio(string hexColor, string otherHexColor)
    {
        double lhs = GetRelativeLuminance(hexColor);
        double rhs = GetRelativeLuminance(otherHexColor);
        // The 0.05 flare term keeps the ratio finite for pure black; black on white gives
        // (1.05)/(0.05) = 21.
        return (Math.Max(lhs, rhs) + 0.05) / (Math.Min(lhs, rhs) + 0.05);
    }

    // WCAG 2.1 contrast thresholds: 4.5:1 is Level AA for normal text and 7:1 is Level AAA.
    public const double CONTRAST_AA = 4.5;
    public const double CONTRAST_AAA = 7;

    // Bisection precision-to-effort trade-off when searching the contrast-fitting lightness.
    private const int CONTRAST_FIT_STEPS = 22;

    /// <summary>Returns a foreground normalized to <c>#rrggbb</c> that reaches the target WCAG contrast
    /// against the background, keeping the accent hue. Tries the accent unchanged first, then slides the
    /// lightness along the Oklch axis towards the extreme that maximises contrast (0 = dark, 1 = light);
    /// when even that extreme does not reach the target, the extreme is returned.</summary>
    /// <param name="hexColor">Foreground accent hex color (#XXX, #XXXX, #XXXXXX or #XXXXXXXX).</param>
    /// <param name="againstHexColor">Background hex color.</param>
    /// <param name="targetRatio">Minimum WCAG contrast ratio (e.g. <see cref="CONTRAST_AA"/> or <see cref="CONTRAST_AAA"/>).</param>
    public static string FitToContrast(string hexColor, string againstHexColor, double targetRatio)
    {
        // Returns the input normalized even when it already passes, so callers always get
        // lowercase #rrggbb with alpha dropped; contrast is measured on RGB only, alpha is ignored
        // throughout.
        if (GetContrastRatio(hexColor, againstHexColor) >= targetRatio) return NormalizeHex(hexColor);

        (double lightness, double chroma, double hue) = HexToOklch(hexColor);
        double backgroundLightness = HexToOklch(againstHexColor).Lightness;

        // The contrast-maximising lightness for a fixed hue is one of the extremes (0 or 1).
        bool pushDark = lightness <= backgroundLightness;
        string extreme = OklchToHex(pushDark ? 0 : 1, chroma, hue);
        // The extreme is built with the accent's chroma and hue, so it is gamut-clamped rather
        // than pure black or white; its contrast is what is actually tested.
        if (GetContrastRatio(extreme, againstHexColor) < targetRatio) return extreme; // no lightness reaches the target (e.g. gray on gray).

        // Otherwise binary-search along [L, extreme] (contrast is monotonic on lightness) for the closest fit.
        double bad = pushDark ? 0 : lightness;
        double good = pushDark ? lightness : 1;
        // 22 halvings of a range at most 1 wide leave an interval under 1/4,000,000, far finer
        // than one 8-bit step, so the result is stable after rounding to hex.
        for (int i = 0; i < CONTRAST_FIT_STEPS; i++)
        {
            double mid = (bad + good) / 2;
            bool ok = GetContrastRatio(OklchToHex(mid, chroma, hue), againstHexColor) >= targetRatio;
            // When pushing dark a passing mid becomes the new lower bound kept in "bad"; when
            // pushing light a passing mid becomes "good". The returned end is the one that met the
            // target.
            if (pushDark == ok) bad = mid; else good = mid;
        }
        // Returns the bound that passed the target, so the result never falls short unless
        // rounding to 8-bit channels moves it across the threshold.
        return OklchToHex(pushDark ? bad : good, chroma, hue);
    }

    /// <summary>Returns the normalized lowercase <c>#rrggbb</c> (or <c>#rrggbbaa</c> when <paramref name="keepAlpha"/>
    /// is true and alpha is not opaque) form of a hex color, expanding 3- and 4-digit forms.</summary>
    /// <param name="hex">Hex color (#XXX, #XXXX, #XXXXXX or #XXXXXXXX).</param>
    /// <param name="keepAlpha">When false (default), the alpha channel is dropped.</param>
    /// <returns>Normalized lowercase hex color, e.g. <c>#aabbcc</c> or <c>#aabbccdd</c>.</returns>
    public static string NormalizeHex(string hex, bool keepAlpha = false)
    {
        (byte r, byte g, byte b, byte a) = ParseHexColor(hex);
        // Opaque colors drop the alpha byte even with keepAlpha, so "#abcf" expands to "#aabbcc"
        // but "#abce" to "#aabbccee".
        return keepAlpha && a != 255 ? $"#{r:x2}{g:x2}{b:x2}{a:x2}" : $"#{r:x2}{g:x2}{b:x2}";
    }
    /// <summary>Converts a #rrggbb hex color to sRGB components (0–1), for color math such as lightness estimates.</summary>
    public static (double Red, double Green, double Blue) HexToRgb(string hex)
    {
        (byte r, byte g, byte b, _) = ParseHexColor(hex);
        return (r / 255.0, g / 255.0, b / 255.0);
    }

    /// <summary>Converts a #rrggbb(aa) hex color to sRGB plus an alpha value (all 0–1).</summary>
    public static (double Red, double Green, double Blue, double Alpha) HexToRgba(string hex)
    {
        (byte r, byte g, byte b, byte a) = ParseHexColor(hex);
        return (r / 255.0, g / 255.0, b / 255.0, a / 255.0);
    }

    /// <summary>Packs sRGB components (0–1) back into a #rrggbb hex color, clamping out-of-gamut channels.</summary>
    public static string RgbToHex(double r, double g, double b)
    {
        int To8(double v) => (int)Math.Round(Math.Clamp(v, 0d, 1d) * 255.0);
        return $"#{To8(r):x2}{To8(g):x2}{To8(b):x2}";
    }

    /// <summary>Packs sRGB + alpha back into a hex color; emits the alpha byte only when not fully opaque.</summary>
    public static string RgbaToHex(double r, double g, double b, double a)
    {
        int To8(double value) => (int)Math.Round(Math.Clamp(value, 0d, 1d) * 255.0);
        int aByte = To8(a);
        // Alpha is compared after rounding, so any a of at least about 0.998 is treated as opaque
        // and omitted.
        return aByte == 255 ? $"#{To8(r):x2}{To8(g):x2}{To8(b):x2}" : $"#{To8(r):x2}{To8(g):x2}{To8(b):x2}{aByte:x2}";
    }

    /// <summary>Renders a hex color as a CSS <c>rgb(R G B)</c> or <c>rgb(R G B / A)</c> expression using the modern syntax.</summary>
    public static string ToCssRgb(string hexColor)
    {
        (byte r, byte g, byte b, byte a) = ParseHexColor(hexColor);
        return a == 255
            ? string.Create(CultureInfo.InvariantCulture, $"rgb({r} {g} {b})")
            : string.Create(CultureInfo.InvariantCulture, $"rgb({r} {g} {b} / {Math.Round(a / 255.0, 3)})");
    }

    /// <summary>Renders a hex color as a CSS <c>hsl(H S% L%)</c> or <c>hsl(H S% L% / A)</c> expression using the modern syntax.</summary>
    public static string ToCssHsl(string hexColor)
    {
        (double h, double s, double l) = HexToHsl(hexColor);
        // The hex string is parsed a second time only for alpha, since HexToHsl discards it.
        byte alpha = ParseHexColor(hexColor).Alpha;
        long sRounded = (long)Math.Round(s);
        long lRounded = (long)Math.Round(l);
        // A hue just under 360 rounds to 360, which CSS treats the same as 0.
        long hRounded = (long)Math.Round(h);
        return alpha == 255
            ? string.Create(CultureInfo.InvariantCulture, $"hsl({hRounded} {sRounded}% {lRounded}%)")
            : string.Create(CultureInfo.InvariantCulture, $"hsl({hRounded} {sRounded}% {lRounded}% / {Math.Round(alpha / 255.0, 3)})");
    }

    private static string VaryHslColorComponent(
        string hexColor,
        double? varyHueDelta = null,
        double? varyBrightnessPercentage = null,
        double? varySaturationPercentage = null)
    {
        (byte r, byte g, byte b, _) = ParseHexColor(hexColor);

        // Unlike the wraps above, only one 360 correction is applied, so deltas beyond ±360 leave
        // the hue out of range, and a result of exactly 360 is kept.
        double hue = GetHue(r, g, b);
        if (varyHueDelta.HasValue)
        {
            hue += varyHueDelta.Value;

            if (hue < 0)
            {
                hue += 360;
            }
            else if (hue > 360)
            {
                hue -= 360;
            }
        }

        double saturation = GetSaturation(r, g, b);
        if (varySaturationPercentage.HasValue)
        {
            // Percentages are fractions here: 0.2 scales saturation by 1.2, -1 drives it to 0; the
            // result is clamped to [0, 1].
            saturation *= 1 + varySaturationPercentage.Value;
            saturation = Math.Max(Math.Min(1, saturation), 0);
        }

        double brightness = GetBrightness(r, g, b);
        if (varyBrightnessPercentage.HasValue)
        {
            // Scales HSL lightness, not HSV value, by the same fraction rule and clamp.
            brightness *= 1 + varyBrightnessPercentage.Value;
            brightness = Math.Max(Math.Min(1, brightness), 0);
        }

        return HslToHex(hue, saturation * 100, brightness * 100);
    }

    private static double GetHue(byte r, byte g, byte b)
    {
        // Greys return 0 early, which also avoids a zero delta below.
        if (r == g && g == b)
        {
            return 0;
        }

        (int min, int max) = MinMaxRgb(r, g, b);
        double delta = max - min;
        double component;
        if (r == max)
        {
            component = (double)(g - b) / delta;
        }
        else if (g == max)
        {
            component = (double)(b - r) / delta + 2;
        }
        else
        {
            component = (double)(r - g) / delta + 4;
        }

        component *= 60;
        if (component < 0)
        {
            component += 360;
        }

        return component;
    }

    private static double GetSaturation(byte r, byte g, byte b)
    {
        if (r == g && g == b)
        {
            return 0;
        }

        (int min, int max) = MinMaxRgb(r, g, b);
        int sum = max + min;
        // For lightness above one half the HSL denominator is 2 - (max + min) in 0–1 terms, i.e.
        // 510 minus the sum in byte terms; e.g. max 255, min 128 gives 127/127 = 1.
        if (sum > 255)
        {
            sum = 510 - sum;
        }
        // Never divides by zero: greys return earlier, and for non-greys the adjusted sum is at
        // least 1.
        return (double)(max - min) / sum;
    }

    private static double GetBrightness(byte r, byte g, byte b)
    {
        (int min, int max) = MinMaxRgb(r, g, b);
        // Returns HSL lightness in 0–1, the midpoint of the extreme channels.
        return (max + min) / 510.0;
    }

    private static (int Min, int Max) MinMaxRgb(byte r, byte g, byte b)
    {
        int max, min;
        if (r > g)
        {
            max = r;
            min = g;
        }
        else
        {
            max = g;
            min = r;
        }

        // The else-if is enough because b cannot be both above max and below min.
        if (b > max)
        {
            max = b;
        }
        else if (b < min)
        {
            min = b;
        }

        return (min, max);
    }

    private static (byte Red, byte Green, byte Blue, byte Alpha) ParseHexColor(string hexColor)
    {
        if (string.IsNullOrWhiteSpace(hexColor))
        {
            throw new ArgumentException("Hex color must be non-empty.", nameof(hexColor));
        }

        // Only one leading run of '#' and surrounding whitespace are removed; inner spaces still
        // fail the digit check.
        string hexCode = hexColor.Trim().TrimStart('#');
        // Shorthand is expanded before the length check, so "#abc" becomes "aabbcc" and "#abcd"
        // becomes "aabbccdd"; 5- or 7-digit input is rejected.
        if (hexCode.Length is 3 or 4) hexCode = string.Concat(hexCode.Select(digit => $"{digit}{digit}")); // #RGB/#RGBA shorthand -> doubled.
        if (hexCode.Length is not (6 or 8) || !hexCode.All(char.IsAsciiHexDigit))
        {
            throw new ArgumentException($"Invalid hex color: {hexColor}", nameof(hexColor));
        }

        var hexSpan = hexCode.AsSpan();
        byte r = ParseHexColorPart(hexSpan.Slice(0, 2));
        byte g = ParseHexColorPart(hexSpan.Slice(2, 2));
        byte b = ParseHexColorPart(hexSpan.Slice(4, 2));
        // Six-digit input is treated as fully opaque.
        byte a = hexCode.Length == 8 ? ParseHexColorPart(hexSpan.Slice(6, 2)) : (byte)255;
        return (r, g, b, a);
    }

    private static byte ParseHexColorPart(ReadOnlySpan<char> colorPart) => // Helper function to parse a two-digit hex color part
        byte.Parse(colorPart, NumberStyles.HexNumber, CultureInfo.InvariantCulture);

    /// <summary>
    /// A channel outside 0–255 is not clamped; a negative value renders with a sign and values
    /// above 255 give three digits.
    /// </summary>
    private static string FormatHexColorPart(int colorPart) => // Helper function to retype and pad string to maintain the required part length
        colorPart.ToString("X", CultureInfo.InvariantCulture).PadLeft(2, '0');

    /// <summary>Converts a hex color to its perceptual OKLCH coordinates (Lightness 0–1, Chroma &gt;= 0, Hue 0–360°, achromatic hue 0).</summary>
    public static (double Lightness, double Chroma, double Hue) HexToOklch(string hexColor)
    {
        (double r, double g, double b) = HexToRgb(hexColor);
        (double l, double a, double bb) = LinearRgbToOklab(SrgbToLinear(r), SrgbToLinear(g), SrgbToLinear(b));
        return OklabToOklch(l, a, bb);
    }

    /// <summary>Builds the nearest #rrggbb hex color for OKLCH coordinates (Lightness 0–1, Chroma &gt;= 0, Hue in degrees), clamped to the sRGB gamut.</summary>
    public static string OklchToHex(double lightness, double chroma, double hue)
    {
        var (l, a, b) = OklchToOklab(lightness, chroma, hue);
        var (r, g, bb) = OklabToLinearRgb(l, a, b);
        return RgbToHex(LinearToSrgb(r), LinearToSrgb(g), LinearToSrgb(bb));
    }

    /// <summary>Renders OKLCH coordinates as a CSS <c>oklch(L C H)</c> expression, rounding with a culture-invariant separator.</summary>
    public static string OklchToCss(double lightness, double chroma, double hue) =>
        string.Create(CultureInfo.InvariantCulture,
            $"oklch({Math.Round(Math.Clamp(lightness, 0, 1), 4)} {Math.Round(Math.Max(chroma, 0), 4)} {Math.Round(hue, 2)})");

    /// <summary>Renders a hex color as a CSS <c>oklch(L C H)</c> expression.</summary>
    public static string HexToOklchCss(string hexColor)
    {
        (double l, double c, double h) = HexToOklch(hexColor);
        return OklchToCss(l, c, h);
    }

    private static double SrgbToLinear(double channel) =>
        channel <= 0.04045 ? channel / 12.92 : Math.Pow((channel + 0.055) / 1.055, 2.4);

    private static double LinearToSrgb(double channel)
    {
        double srgb = channel <= 0.0031308 ? 12.92 * channel : 1.055 * Math.Pow(channel, 1.0 / 2.4) - 0.055;
        // Clamping here, and again in RgbToHex, maps out-of-gamut OKLCH colors to the nearest
        // channel bound, so hue and chroma may shift.
        return Math.Clamp(srgb, 0d, 1d);
    }

    private static (double L, double a, double b) LinearRgbToOklab(double red, double green, double blue)
    {
        double lms1 = 0.4122214708 * red + 0.5363325363 * green + 0.0514459929 * blue;
        double lms2 = 0.2119034982 * red + 0.6806995451 * green + 0.1073969566 * blue;
        double lms3 = 0.0883024619 * red + 0.2817188376 * green + 0.6299787005 * blue;
        double l = Math.Cbrt(lms1), m = Math.Cbrt(lms2), s = Math.Cbrt(lms3);
        return (
            0.2104542553 * l + 0.7936177850 * m - 0.0040720468 * s,
            1.9779984951 * l - 2.4285922050 * m + 0.4505937099 * s,
            0.0259040371 * l + 0.7827717662 * m - 0.8086757660 * s);
    }

    private static (double R, double G, double B) OklabToLinearRgb(double lightness, double greenRed, double blueYellow)
    {
        double lms1 = lightness + 0.3963377774 * greenRed + 0.2158037573 * blueYellow;
        double lms2 = lightness - 0.1055613458 * greenRed - 0.0638541728 * blueYellow;
        double lms3 = lightness - 0.0894841775 * greenRed - 1.2914855480 * blueYellow;
        // Cubing undoes the cube root in LinearRgbToOklab; negative lms values stay negative,
        // which the later clamp handles.
        double l = lms1 * lms1 * lms1, m = lms2 * lms2 * lms2, s = lms3 * lms3 * lms3;
        return (
            4.0767416621 * l - 3.3077115913 * m + 0.2309699292 * s,
            -1.2684380046 * l + 2.6097574011 * m - 0.3413193965 * s,
            -0.0041960863 * l - 0.7034186147 * m + 1.7076147010 * s);
    }

    private static (double Lightness, double Chroma, double Hue) OklabToOklch(double lightness, double greenRed, double blueYellow)
    {
        double chroma = Math.Sqrt(greenRed * greenRed + blueYellow * blueYellow);
        double hue = Math.Atan2(blueYellow, greenRed) * 180.0 / Math.PI;
        // Atan2 returns -180 to 180; shifting keeps the hue in [0, 360). Achromatic input has a
        // and b of zero, and Atan2(0, 0) gives 0.
        if (hue < 0) hue += 360.0;
        return (lightness, chroma, hue);
    }

    private static (double Lightness, double GreenRed, double BlueYellow) OklchToOklab(double lightness, double chroma, double hue)
    {
        double radians = hue * Math.PI / 180.0;
        return (lightness, chroma * Math.Cos(radians), chroma * Math.Sin(radians));
    }
}
