/*
 * Decimal helpers for percentages, rounding and scale, plus conversions from double and float to
 * decimal. The percentage methods use 1 in place of a zero base rather than dividing by zero.
 * Every Round overload maps NumberRoundingType through ConvertCurrencyRoundToCSharpMathEnum before
 * calling Math.Round.
 */
using System.Runtime.CompilerServices;

namespace Telvevan.Common.Helpers;

public static class NumberHelper
{
  public static decimal CalculateGrowPercentage(decimal currentValue, decimal compareValue)
  {
    decimal safeCompareValue = compareValue;

    // A zero base is replaced by 1, so no DivideByZeroException occurs: current 5 against 0 yields
    // 500.
    if (compareValue == 0)
      safeCompareValue = 1;

    // The absolute base ties the sign to the direction of change: 90 against 120 gives -25, and
    // -50 against -100 gives 50.
    return ((currentValue - compareValue) / Math.Abs(safeCompareValue)) * 100;
  }

  public static decimal CalculateRatioPercentage(decimal currentValue, decimal compareValue)
  {
    decimal safeCompareValue = compareValue;

    if (compareValue == 0)
      safeCompareValue = 1;

    // 25 against 200 gives 12.5; with a zero base the result is currentValue times 100.
    return (currentValue * 100) / safeCompareValue;
  }

  public static decimal ToDecimal(double value)
  {
    // The shortest round-trip text is parsed back, so the decimal holds the digits the double
    // prints; NaN and infinities take the cast, which throws OverflowException.
    return double.IsFinite(value)
      ? decimal.Parse(value.ToString("R", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture)
      : (decimal)value;
  }

  public static decimal ToDecimal(float value)
  {
    return float.IsFinite(value)
      ? decimal.Parse(value.ToString("R", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture)
      : (decimal)value;
  }

  public static decimal? ToDecimal(double? value)
  {
    return value is null ? null : ToDecimal(value.Value);
  }

  public static decimal? ToDecimal(float? value)
  {
    return value is null ? null : ToDecimal(value.Value);
  }

  /// <summary>
  /// Calculate a value with function of a percentage.
  /// </summary>
  /// <param name="value">Value.</param>
  /// <param name="percentage">Percentage.</param>
  /// <returns>The calculated value.</returns>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static decimal CalculateValuePercentage(decimal value, decimal percentage)
  {
    return value * (percentage / 100);
  }

  public static decimal Round(decimal value, int decimals, NumberRoundingType roundingType = NumberRoundingType.Mathematic, bool forceScale = false)
  {
    decimal returnValue = Math.Round(value, decimals, ConvertCurrencyRoundToCSharpMathEnum(roundingType));

    if (forceScale)
    {
      decimal powerOf = (decimal)Math.Pow(10, decimals);
      decimal safeReverseDecimals = decimal.One / powerOf;
      // Adding 1 - 10^d * 10^-d, a zero carrying d decimal places, only raises the scale: d = 2
      // gives 1 - 1.00 = 0.00, so 5 becomes 5.00.
      returnValue += 1 - (powerOf * safeReverseDecimals);
    }

    return returnValue;
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static double Round(double value, int decimals, NumberRoundingType roundingType)
  {
    return Math.Round(value, decimals, ConvertCurrencyRoundToCSharpMathEnum(roundingType));
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static float Round(float value, int decimals, NumberRoundingType roundingType)
  {
    return (float)Math.Round(value, decimals, ConvertCurrencyRoundToCSharpMathEnum(roundingType));
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static int GetSignificativeDecimalsCount(decimal value)
  {
    // Dividing by one written with 28 decimal places drops trailing zeros, so 1.2500m yields 2.
    return (value / 1.0000000000000000000000000000m).Scale;
  }

  private static MidpointRounding ConvertCurrencyRoundToCSharpMathEnum(NumberRoundingType roundingType)
  {
    // Floor and Ceiling become directed rounding toward negative and positive infinity; Mathematic
    // and any other value round half away from zero.
    return roundingType switch
    {
      NumberRoundingType.Floor => MidpointRounding.ToNegativeInfinity,
      NumberRoundingType.Ceiling => MidpointRounding.ToPositiveInfinity,
      _ => MidpointRounding.AwayFromZero,
    };
  }
}
