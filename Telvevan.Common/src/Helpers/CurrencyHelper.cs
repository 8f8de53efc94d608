using Telvevan.Common.Enums;
using System.Runtime.CompilerServices;

namespace Telvevan.Common.Helpers;

public static class CurrencyHelper
{
    public static decimal Round(decimal value, decimal rounding, NumberRoundingType roundingType)
    {
        if (rounding <= 0)
        {
            throw new InvalidOperationException($"Cannnot round value '{value}' with zero or negative rounding '{rounding}'.");
        }

        // Rounding is done on the count of rounding steps: 1.23 with rounding 0.05 gives 24.6
        // steps.
        decimal divValue = value / rounding;

        if (roundingType == NumberRoundingType.Mathematic)
        {
            // Midpoints go away from zero: 24.6 steps becomes 25, so 1.23 rounds to 1.25, and
            // -1.225 becomes -1.25.
            return Math.Round(divValue, 0, MidpointRounding.AwayFromZero) * rounding;
        }

        // The cast truncates toward zero and throws OverflowException when the step count is
        // outside the long range.
        long intValue = (long)divValue;

        // Next new integer
        if (intValue != divValue)
        {
            if (roundingType == NumberRoundingType.Ceiling)
            {
                intValue++;
            }

            // Truncation moved negative values up, so they step down one: -1.23 at 0.05 gives -24
            // then -25, which is -1.25 for floor; for ceiling the earlier increment cancels out to
            // -24, which is -1.20.
            if (value < 0)
            {
                intValue--;
            }
        }

        return intValue * rounding;
    }

    public static decimal GetVatAmountFromTaxableAmount(decimal taxableAmount, decimal vatValue)
    {
        return taxableAmount * vatValue / 100;
    }

    public static decimal GetVatAmountFromGrossAmount(decimal grossAmount, decimal vatValue)
    {
        // A zero rate or zero gross returns 0 directly and skips the division.
        if (vatValue == 0 || grossAmount == 0)
        {
            return 0;
        }

        return grossAmount - GetTaxableAmountFromGrossAmount(grossAmount, vatValue);
    }

    public static decimal GetTaxableAmountFromGrossAmount(decimal grossAmount, decimal vatValue)
    {
        if (vatValue == 0 || grossAmount == 0)
        {
            return grossAmount;
        }

        // Gross 121 at 21 percent gives 121 / 1.21 = 100 taxable.
        return grossAmount / (1 + vatValue / 100);
    }

    public static decimal GetTaxableAmountFromVatAmount(decimal vatAmount, decimal vatValue)
    {
        // A zero rate would divide by zero, so it throws instead.
        if (vatValue == 0)
        {
            throw new InvalidOperationException("Cannot calculate taxable amount with 0 vat value.");
        }

        return vatAmount / (vatValue / 100);
    }

    public static decimal GetGrossAmountFromTaxableAmount(decimal taxableAmount, decimal vatValue)
    {
        if (vatValue == 0 || taxableAmount == 0)
        {
            return taxableAmount;
        }

        return taxableAmount * (1 + vatValue / 100);
    }

    /// <summary>
    /// Returns the minimum number of decimal places needed so that rounding a
    /// unit price to that amount produces a total (price * quantity rounded to
    /// 2 decimal places) within a small error of the exact total.
    /// <para>
    /// The search starts at 2 decimals (consistent with the final total rounding of 2 decimals),
    /// and returns as soon as the rounding error is below the configured threshold.
    /// </para>
    /// </summary>
    /// <param name="price">The unit price (may be null).</param>
    /// <param name="quantity">The quantity (may be null).</param>
    /// <param name="minDecimalPlaces">Minimum number of decimals to start from (matches the total rounding decimals).</param>
    /// <param name="maxDecimalPlaces">Maximum number of decimals to consider (hard stop for performance).</param>
    /// <param name="roundingErrorThreshold">Maximum acceptable absolute rounding error.</param>
    /// <param name="totalRounding">
    /// Decimal places used to compare the total, defaults to 2 with matching <paramref name="minDecimalPlaces"/>.
    /// </param>
    public static int GetMinimumDecimalPlaces(decimal? price, decimal? quantity,
        int minDecimalPlaces = 2, int maxDecimalPlaces = 8, decimal roundingErrorThreshold = 0.01m, int totalRounding = 2)
    {
        // Null or zero inputs make every total zero, so the search is skipped.
        if (price is null || quantity is null || quantity == 0 || price == 0)
        {
            return minDecimalPlaces;
        }

        decimal quantityValue = quantity.Value,
            totalCheck = Math.Round(price.Value * quantityValue, totalRounding);

        for (int decimals = minDecimalPlaces; decimals <= maxDecimalPlaces; decimals++)
        {
            decimal roundedPrice = Math.Round(price.Value, decimals);
            // Returns the first precision whose rounded total differs from the exact rounded total
            // by less than the threshold: price 0.333 times 300 is 99.90, while 0.33 gives 99.00,
            // so 2 decimals fail and 3 pass.
            if (Math.Abs(totalCheck - Math.Round(roundedPrice * quantityValue, totalRounding)) < roundingErrorThreshold)
            {
                return decimals;
            }
        }

        // If no precision passes, the maximum is returned even though its error may still be over
        // the threshold.
        return maxDecimalPlaces;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static decimal ApplySign(decimal amount, SignType sign)
    {
        // The enum's numeric value is the multiplier, so the amount is scaled by it.
        return amount * (decimal)sign;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static decimal? ApplySign(decimal? amount, SignType sign)
    {
        return amount is null ? default : amount.Value * (decimal)sign;
    }
}
