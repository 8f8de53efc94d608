/*
 * Builds SVG path data for chart lines, smoothed curves and bars, and computes axis scales and
 * growth percentages. Every coordinate is written through FormatNumber. Line and curve commands
 * are produced one point index at a time: index 0 gives the move-to that starts the path, and
 * later indices join onto it.
 */
using Telvevan.Common.Helpers;
using System.Globalization;
using System.Numerics;

namespace Telvevan.Components.Charts;

internal static class ChartHelper
{
    internal static string LineCommand(int index, Vector2[] points)
    {
        // Joining the results for indices 0 to n-1 gives an open polyline, one move-to followed by
        // line-tos.
        if (index == 0)
        {
            return $"M {FormatNumber(points[index].X)},{FormatNumber(points[index].Y)}";
        }
        else
        {
            return $"L {FormatNumber(points[index].X)},{FormatNumber(points[index].Y)}";
        }
    }

    internal static string SmoothCommand(int index, Vector2[] points, float smoothing)
    {
        if (index == 0)
        {
            return $"M {FormatNumber(points[0].X)},{FormatNumber(points[0].Y)}";
        }

        // Clamped to 0..1 and divided by 10, so the default 0.3 becomes 0.03.
        smoothing = Math.Min(1f, Math.Max(0f, smoothing)) / 10;

        var p0 = points[index - 1];
        var p1 = points[index];
        // Where an outer neighbour is missing at either end, the segment's own endpoint stands in
        // for it, which flattens the tangent there.
        var p2 = index >= 2 ? points[index - 2] : p0;
        var p3 = index < points.Length - 2 ? points[index + 1] : p1;
        // Example with smoothing 0.03, p2=(0,0), p0=(10,0) and p1=(20,10): cp1 = (10,0) +
        // 0.03*(20,10) = (10.6,0.3).
        var cp1 = Vector2.Add(p0, Vector2.Multiply(smoothing, Vector2.Subtract(p1, p2)));
        var cp2 = Vector2.Add(p1, Vector2.Multiply(smoothing, Vector2.Subtract(p0, p3)));

        return $"C {FormatNumber(cp1.X)},{FormatNumber(cp1.Y)} {FormatNumber(cp2.X)},{FormatNumber(cp2.Y)} {FormatNumber(p1[0])},{FormatNumber(p1[1])}";
    }

    /// <summary>
    /// Closed rectangle through (x1,y1), (x1,y2), (x2,y2) and (x2,y1), whichever way the
    /// coordinates are ordered.
    /// </summary>
    internal static string BarCommand(float x1, float y1, float x2, float y2)
    {
        return $"M{FormatNumber(x1)},{FormatNumber(y1)} L{FormatNumber(x1)},{FormatNumber(y2)} L{FormatNumber(x2)},{FormatNumber(y2)} L{FormatNumber(x2)},{FormatNumber(y1)} Z";
    }

    internal static string RoundedBarCommand(float x1, float y1, float x2, float y2, float radius)
    {
        return RoundedBarCommand(x1, y1, x2, y2, radius, radius, radius, radius);
    }

    internal static string RoundedBarCommand(float x1, float y1, float x2, float y2, float topLeftRadius, float topRightRadius, float bottomRightRadius, float bottomLeftRadius)
    {
        // Each corner radius is capped at half the smaller side length, so a radius of 8 on a
        // 4-wide bar becomes 2.
        float radius = Math.Min(Math.Abs(x1 - x2), Math.Abs(y1 - y2)) / 2;
        topLeftRadius = Math.Min(topLeftRadius, radius);
        topRightRadius = Math.Min(topRightRadius, radius);
        bottomRightRadius = Math.Min(bottomRightRadius, radius);
        bottomLeftRadius = Math.Min(bottomLeftRadius, radius);

        // Relative arcs move exactly one radius on each axis, so no absolute corner points are
        // needed. A zero radius gives a zero-length arc and a square corner.
        return $@"M{FormatNumber(x1 + bottomLeftRadius)},{FormatNumber(y1)} 
              a{FormatNumber(bottomLeftRadius)},{FormatNumber(bottomLeftRadius)} 0 0 0 {FormatNumber(-bottomLeftRadius)},{FormatNumber(bottomLeftRadius)}
              L{FormatNumber(x1)},{FormatNumber(y2 - topLeftRadius)}
              a{FormatNumber(topLeftRadius)},{FormatNumber(topLeftRadius)} 0 0 0 {FormatNumber(topLeftRadius)},{FormatNumber(topLeftRadius)}
              L{FormatNumber(x2 - topRightRadius)},{FormatNumber(y2)} 
              a{FormatNumber(topRightRadius)},{FormatNumber(topRightRadius)} 0 0 0 {FormatNumber(topRightRadius)},{FormatNumber(-topRightRadius)}
              L{FormatNumber(x2)},{FormatNumber(y1 + bottomRightRadius)} 
              a{FormatNumber(bottomRightRadius)},{FormatNumber(bottomRightRadius)} 0 0 0 {FormatNumber(-bottomRightRadius)},{FormatNumber(-bottomRightRadius)} Z";
    }

    internal static decimal CalculateGrowPercentage(decimal value, decimal compareValue, bool lowerIsBetter, out bool isGain)
    {
        decimal result = 100m;

        // A zero comparison base reports 100 instead of dividing by zero.
        if (compareValue != 0m)
        {
            result = NumberHelper.CalculateGrowPercentage(value, compareValue);
        }

        // The XOR flips the sign test when lowerIsBetter is set, so -10 then counts as a gain, and
        // 0 counts as a gain only in that case.
        isGain = (result > 0) ^ lowerIsBetter;

        return result;
    }

    internal static decimal CalculateNiceScale(ref decimal min, ref decimal max, double divider)
    {
        // Equal bounds and a zero divider both return early and leave min and max unchanged.
        if (min == max)
            return 0;

        var range = Math.Abs(max - min);

        if (divider == 0)
            return range;

        var rawExponent = (double)range / divider;

        // Example: range 94 and divider 5 give 18.8, whose log10 is about 1.27; minus 1 rounds to
        // 0, so niceRange is 5. That step is passed to CurrencyHelper.Round, with Floor for min
        // and Ceiling for max.
        var niceRange = (decimal)(divider * Math.Pow(10, Math.Round(Math.Log10(rawExponent) - 1)));

        min = CurrencyHelper.Round(min, niceRange, NumberRoundingType.Floor);
        max = CurrencyHelper.Round(max, niceRange, NumberRoundingType.Ceiling);

        return Math.Abs(max - min);
    }

    /// <summary>
    /// Invariant culture keeps a dot as the decimal separator, so commas stay free to separate
    /// coordinate pairs.
    /// </summary>
    internal static string FormatNumber(float value) => value.ToString(CultureInfo.InvariantCulture);
}
