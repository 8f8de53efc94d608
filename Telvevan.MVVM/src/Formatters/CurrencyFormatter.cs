using System.Diagnostics.CodeAnalysis;
using Telvevan.Common.Models;

namespace Telvevan.MVVM.Formatters;

/// <summary>
/// Formats currency values according to the specified formatting options and rules.
/// </summary>
public static class CurrencyFormatter
{
    /// <summary>
    /// Formats the given value as a currency using the specified formatting options and rules parametrizing its output.
    /// </summary>
    /// <param name="value">The value to be formatted</param>
    /// <param name="decimals">Number of decimals to consider</param>
    /// <param name="removeSymbol">Whether the currency symbol has to be removed or not</param>
    /// <param name="decimalSeparator">The character to be used as a decimal separator</param>
    /// <param name="groupSeparator">The character to be used as a decimal group separator</param>
    /// <param name="symbol">The currency symbol</param>
    /// <param name="culture">The culture to be used</param>
    /// <returns>The formatted value</returns>
    [return: NotNullIfNotNull(nameof(value))]
    public static string? Format(
        decimal? value,
        int? decimals = default,
        bool removeSymbol = false,
        string? decimalSeparator = default,
        string? groupSeparator = default,
        string? symbol = default,
        System.Globalization.CultureInfo? culture = default)
    {
        if (!value.HasValue)
        {
            return default;
        }

        culture ??= System.Globalization.CultureInfo.CurrentUICulture;
        // The culture's format is cloned so the overrides below do not change the shared culture
        // instance.
        System.Globalization.NumberFormatInfo numberFormat = (System.Globalization.NumberFormatInfo)culture.NumberFormat.Clone();
        if (decimals.HasValue)
        {
            numberFormat.CurrencyDecimalDigits = decimals.Value;
        }

        if (!string.IsNullOrEmpty(decimalSeparator))
        {
            numberFormat.CurrencyDecimalSeparator = decimalSeparator;
        }

        if (!string.IsNullOrEmpty(groupSeparator))
        {
            numberFormat.CurrencyGroupSeparator = groupSeparator;
        }

        if (!string.IsNullOrEmpty(symbol))
        {
            numberFormat.CurrencySymbol = symbol;
        }

        string formattedString = value.Value.ToString("C", numberFormat);
        // The symbol is stripped wherever the culture put it, before or after the number, and
        // re-added as a suffix unless removeSymbol is set. With an empty symbol, Replace would
        // throw.
        formattedString = formattedString.Replace(numberFormat.CurrencySymbol, string.Empty).Trim();
        if (removeSymbol == false)
        {
            formattedString = $"{formattedString} {numberFormat.CurrencySymbol}";
        }

        return formattedString;
    }

    /// <summary>
    /// Formats the given range as a currency using the specified formatting options and localized strings.
    /// </summary>
    /// <param name="range">The range to be formatted</param>
    /// <param name="decimals">Number of decimals to consider</param>
    /// <param name="removeSymbol">Whether the currency symbol has to be removed or not</param>
    /// <param name="decimalSeparator">The character to be used as a decimal separator</param>
    /// <param name="groupSeparator">The character to be used as a decimal group separator</param>
    /// <param name="symbol">The currency symbol</param>
    /// <param name="culture">The culture to be used</param>
    /// <param name="localizedStringOn">The localized value for method <see cref="RangeBase{T}.ToOnString()"/> when using the formatted values</param>
    /// <param name="localizedStringFrom">The localized value for method <see cref="RangeBase{T}.ToFromString()"/> when using the formatted values</param>
    /// <param name="localizedStringTo">The localized value for method <see cref="RangeBase{T}.ToToString()"/> when using the formatted values</param>
    /// <param name="localizedStringFromTo">The localized value for method <see cref="RangeBase{T}.ToFromToString()"/> when using the formatted values</param>
    public static string FormatRange(
        IRange<decimal> range,
        int? decimals = default,
        bool removeSymbol = false,
        string? decimalSeparator = default,
        string? groupSeparator = default,
        string? symbol = default,
        System.Globalization.CultureInfo? culture = default,
        string? localizedStringOn = default,
        string? localizedStringFrom = default,
        string? localizedStringTo = default,
        string? localizedStringFromTo = default)
    {
        // Each bound is formatted with the same options, and RangeFormatter supplies the localized
        // wording.
        return RangeFormatter.Format(range, (value) => Format(value, decimals, removeSymbol, decimalSeparator, groupSeparator, symbol, culture), localizedStringOn, localizedStringFrom, localizedStringTo, localizedStringFromTo);
    }
}
