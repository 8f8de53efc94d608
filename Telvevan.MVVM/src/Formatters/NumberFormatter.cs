using Telvevan.Common.Extensions;
using Telvevan.Common.Helpers;
using Telvevan.Common.Models;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Numerics;

namespace Telvevan.MVVM.Formatters
{
    /// <summary>
    /// Static class for handling <see cref="int" />, <see cref="long" />, <see cref="decimal" />, <see cref="double" />,
    /// <see cref="float" /> and types <see cref="IntNumberRange" />, <see cref="LongNumberRange" />, <see cref="DecimalNumberRange" />,
    /// <see cref="DoubleNumberRange" />, <see cref="FloatNumberRange" /> formatting and parsing.
    /// </summary>
    public static class NumberFormatter
    {
        /// <summary>
        /// Returns the string representation of the current value of the parameter <paramref name="value" />, formatted according to the <paramref name="format" />. The additional suffix indicated will be added to the final string, <paramref name="suffix" />.
        /// </summary>
        /// <typeparam name="T">The type of the nullable value <paramref name="value" />.</typeparam>
        /// <param name="value">The value on which invoke <see cref="IFormattable.ToString(string?, IFormatProvider?)" />.</param>
        /// <param name="format">The recognized format, as specified in the overload of the <see cref="IFormattable.ToString(string?, IFormatProvider?)" />.</param>
        /// <param name="suffix">If you indicate a suffix, this will be added to the end of the final string or <see langword="null" /> if it's empty.</param>
        /// <param name="culture">The culture for formatting the number. If it's <see langword="null" />, will be used <see cref="CultureInfo.InvariantCulture" />.</param>
        /// <returns>Returns the result value of calling <see cref="IFormattable.ToString(string?, IFormatProvider?)" />.</returns>
        [return: NotNullIfNotNull(nameof(value))]
        public static string? Format<T>(T? value, string format, string? suffix = null, CultureInfo? culture = null) where T : struct
        {
            // A null value returns null before the format and suffix are applied, so no suffix is
            // ever shown for a missing number.
            return value is null ? null : Format(value.Value, format, suffix, culture);
        }

        /// <summary>
        /// Returns the string representation of the current value of the parameter <paramref name="value" />, formatted according to the <paramref name="format" />. The additional suffix indicated will be added to the final string, <paramref name="suffix" />.
        /// </summary>
        /// <typeparam name="T">The type of the value <paramref name="value" />.</typeparam>
        /// <param name="value">The value on which invoke <see cref="IFormattable.ToString(string?, IFormatProvider?)" />.</param>
        /// <param name="format">The recognized format, as specified in the overload of the <see cref="IFormattable.ToString(string?, IFormatProvider?)" />.</param>
        /// <param name="suffix">If you indicate a suffix, this will be added to the end of the final string or <see langword="null" /> if it's empty.</param>
        /// <param name="culture">The culture for formatting the number. If it's <see langword="null" />, will be used <see cref="CultureInfo.InvariantCulture" />.</param>
        /// <returns>Returns the result value of calling <see cref="IFormattable.ToString(string?, IFormatProvider?)" />.</returns>
        [return: NotNullIfNotNull(nameof(value))]
        public static string? Format<T>(T value, string format, string? suffix = null, CultureInfo? culture = null)
        {
            // Values that are not IFormattable yield null, even when a non-null value was passed.
            if (value is not IFormattable theNumber)
            {
                return null;
            }
            // Appending a null suffix adds nothing.
            return theNumber.ToString(format, culture ?? CultureInfo.InvariantCulture) + suffix;
        }

        /// <summary>
        /// Formats the number <paramref name="value" /> using the specified parameters.
        /// </summary>
        /// <typeparam name="T">The type of the nullable value <paramref name="value" />.</typeparam>
        /// <param name="value">The nullable number.</param>
        /// <param name="decimals">
        /// The decimals to display for the parameter <paramref name="value" />.<br />
        /// If it's <see langword="null"/>, the default decimals count of the type <typeparamref name="T" /> is used.
        /// </param>
        /// <param name="decimalSeparator">
        /// The decimal separator.<br />
        /// If it's <see langword="null" /> or empty, will be used the store default property (<see cref="CultureInfo.NumberFormat" />).
        /// </param>
        /// <param name="groupSeparator">
        /// The group separator.<br />
        /// If it's <see langword="null" /> or empty, will be used the store default property (<see cref="CultureInfo.NumberFormat" />).
        /// </param>
        /// <param name="suffix">If you indicate a suffix, this will be added to the end of the final string or <see langword="null" /> if it's empty.</param>
        /// <param name="culture">The culture for formatting the number. If it's <see langword="null" />, will be used <see cref="CultureInfo.CurrentUICulture" />.</param>
        /// <returns>The formatted number according to the parameters specified.</returns>
        [return: NotNullIfNotNull(nameof(value))]
        public static string? Format<T>(T? value, int? decimals = null, string? decimalSeparator = null, string? groupSeparator = null, string? suffix = null, CultureInfo? culture = null)
            where T : struct
        {
            return value is null ? null : Format<T>(value.Value, decimals, decimalSeparator, groupSeparator, suffix, culture);
        }

        /// <summary>
        /// Formats the number <paramref name="value" /> using the specified parameters.
        /// </summary>
        /// <typeparam name="T">The type of the value <paramref name="value" />.</typeparam>
        /// <param name="value">The number.</param>
        /// <param name="decimals">
        /// The decimals to display for the parameter <paramref name="value" />.<br />
        /// If it's <see langword="null"/>, the default decimals count of the type <typeparamref name="T" /> is used.
        /// </param>
        /// <param name="decimalSeparator">
        /// The decimal separator.<br />
        /// If it's <see langword="null" /> or empty, will be used the store default property (<see cref="CultureInfo.NumberFormat" />).
        /// </param>
        /// <param name="groupSeparator">
        /// The group separator.<br />
        /// If it's <see langword="null" /> or empty, will be used the store default property (<see cref="CultureInfo.NumberFormat" />).
        /// </param>
        /// <param name="suffix">If you indicate a suffix, this will be added to the end of the final string or <see langword="null" /> if it's empty.</param>
        /// <param name="culture">The culture for formatting the number. If it's <see langword="null" />, will be used <see cref="CultureInfo.CurrentUICulture" />.</param>
        /// <returns>The formatted number according to the parameters specified.</returns>
        [return: NotNullIfNotNull(nameof(value))]
        public static string? Format<T>(T value, int? decimals = null, string? decimalSeparator = null, string? groupSeparator = null, string? suffix = null, CultureInfo? culture = null)
        {
            if (value is not IFormattable theNumber)
            {
                return null;
            }

            // The UI culture is the default here, unlike the invariant default used by the
            // explicit-format overload and by parsing.
            culture ??= CultureInfo.CurrentUICulture;

            var numberFormatInfo = CreateNumberFormatInfo<T>(culture, decimals, decimalSeparator, groupSeparator);
            // "N" applies group separators and exactly NumberDecimalDigits decimals, so 1234.5
            // with 2 decimals in an invariant-based culture gives "1,234.50".
            return theNumber.ToString("N", numberFormatInfo)! + suffix;
        }

        /// <summary>
        /// Formats the range <paramref name="range" /> using the specified parameters.
        /// </summary>
        /// <param name="range">The number range.</param>
        /// <param name="decimals">
        /// The decimals to display for the <paramref name="range" />.<br />
        /// If it's <see langword="null"/>, the default decimals count of the type <typeparamref name="T" /> is used.
        /// </param>
        /// <param name="decimalSeparator">
        /// The decimal separator.<br />
        /// If it's <see langword="null" /> or empty, will be used the store default property (<see cref="CultureInfo.NumberFormat" />).
        /// </param>
        /// <param name="groupSeparator">
        /// The group separator.<br />
        /// If it's <see langword="null" /> or empty, will be used the store default property (<see cref="CultureInfo.NumberFormat" />).
        /// </param>
        /// <param name="suffix">If you indicate a suffix, this will be added to the end of the final string or <see langword="null" /> if it's empty.</param>
        /// <param name="culture">The culture for formatting the number. If it's <see langword="null" />, will be used <see cref="CultureInfo.CurrentUICulture" />.</param>
        /// <param name="localizedStringOn">The localized 'on'.</param>
        /// <param name="localizedStringFrom">The localized 'from'.</param>
        /// <param name="localizedStringTo">The localized 'to'.</param>
        /// <param name="localizedStringFromTo">The localized 'from - to'.</param>
        /// <returns>The string value of formatting the <paramref name="range" />.</returns>
        public static string? FormatRange<T>(IRange<T>? range, int? decimals = null, string? decimalSeparator = null, string? groupSeparator = null, string? suffix = null, CultureInfo? culture = null,
            string? localizedStringOn = null, string? localizedStringFrom = null, string? localizedStringTo = null, string? localizedStringFromTo = null) where T : struct, INumber<T>
        {
            return RangeFormatter.Format(range, (value) =>
            {
                // A missing bound returns null, which RangeFormatter only receives for the side of
                // an open range that it does not print.
                if (value is null)
                {
                    return null;
                }
                // The suffix is added to each bound, so both sides of "5 kg → 10 kg" carry it.
                return Format(value.Value, decimals, decimalSeparator, groupSeparator, suffix, culture);
            }, localizedStringOn, localizedStringFrom, localizedStringTo, localizedStringFromTo);
        }

        /// <summary>
        /// Parses the string passed <paramref name="text" /> and attempts to convert it to a number <typeparamref name="T"/>.<br />
        /// </summary>
        /// <typeparam name="T">The type to which must be converted the resulting text string <paramref name="text"/>.</typeparam>
        /// <param name="text">The string to parse.</param>
        /// <param name="number">The parsed number or <see langword="default" /> if it is not possible to parse.</param>
        /// <param name="culture">The culture for formatting the number. If it's <see langword="null" />, will be used <see cref="CultureInfo.InvariantCulture" />.</param>
        /// <param name="decimalSeparator">
        /// The decimal separator.<br />
        /// If it's <see langword="null" /> or empty, will be used the store default property (<see cref="CultureInfo.NumberFormat" />).
        /// </param>
        /// <param name="groupSeparator">
        /// The group separator.<br />
        /// If it's <see langword="null" /> or empty, will be used the store default property (<see cref="CultureInfo.NumberFormat" />).
        /// </param>
        /// <returns>Returns <see langword="true" /> if it is possible to parse the <paramref name="text"/>.</returns>
        public static bool TryParseString<T>(string? text, [NotNullWhen(true)] out T? number, CultureInfo? culture = null, string? decimalSeparator = null, string? groupSeparator = null)
        {
            culture ??= CultureInfo.InvariantCulture;
            var numberFormatInfo = CreateNumberFormatInfo<T>(culture, decimalSeparator: decimalSeparator, groupSeparator: groupSeparator);
            if (!string.IsNullOrEmpty(text))
            {
                // Ordinal case-insensitive search finds the culture or override separators as
                // plain substrings.
                var decimalSymbolIndex = text.IndexOf(numberFormatInfo.NumberDecimalSeparator, StringComparison.OrdinalIgnoreCase);
                var thousandSymbolIndex = text.IndexOf(numberFormatInfo.NumberGroupSeparator, StringComparison.OrdinalIgnoreCase);
                // Unless both separators occur, every group separator is treated as a decimal one,
                // so "3,5" parses as 3.5 under a "." decimal culture. A text with only group
                // separators, such as "1,234", therefore becomes "1.234".
                if (decimalSymbolIndex <= -1 || thousandSymbolIndex <= -1)
                {
                    text = text.Replace(numberFormatInfo.NumberGroupSeparator, numberFormatInfo.NumberDecimalSeparator);
                }
            }
            // Empty or null text reaches the parser unchanged, and its failure is reported as
            // false with number set to default.
            if (!NumberHelper<T>.Instance.TryParse(text, out T? value, numberFormatInfo))
            {
                number = default;
                return false;
            }
            number = value;
            return true;
        }

        #region Private methods

        private static NumberFormatInfo CreateNumberFormatInfo<T>(CultureInfo culture, int? decimals = null, string? decimalSeparator = null, string? groupSeparator = null)
        {
            // The culture's NumberFormat is cloned because it may be read-only, and changing it
            // would alter shared culture state.
            var result = (NumberFormatInfo)culture.NumberFormat.Clone();
            // Null decimals fall back to the type's default count. This also affects parsing only
            // through the cloned separators, since parsing does not use the digit count.
            result.NumberDecimalDigits = decimals ?? NumberHelper<T>.Instance.DefaultDecimalsCountForString;
            if (!string.IsNullOrEmpty(decimalSeparator))
            {
                result.NumberDecimalSeparator = decimalSeparator;
            }
            if (!string.IsNullOrEmpty(groupSeparator))
            {
                result.NumberGroupSeparator = groupSeparator;
            }
            return result;
        }

        #endregion
    }
}
