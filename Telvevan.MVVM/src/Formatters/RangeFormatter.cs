using Telvevan.Common.Models;
using System.Text;

namespace Telvevan.MVVM.Formatters
{
    /// <summary>
    /// Static class for handling types <see cref="IRange{T}" /> formatting.
    /// </summary>
    public static class RangeFormatter
    {
        /// <summary>
        /// Formats the range <paramref name="range" /> using the <paramref name="formatter" /> indicated.
        /// </summary>
        /// <typeparam name="T">The type of range.</typeparam>
        /// <param name="range">The value range.</param>
        /// <param name="formatter">
        /// This callback will have as a parameter the nullable value <typeparamref name="T" /> so that
        /// it formats the value to a string and returns the result of the custom format. If it is <see langword="null" />, will be used <see cref="object.ToString()" />.
        /// </param>
        /// <param name="localizedStringOn">The localized 'on'.</param>
        /// <param name="localizedStringFrom">The localized 'from'.</param>
        /// <param name="localizedStringTo">The localized 'to'.</param>
        /// <param name="localizedStringFromTo">The localized 'from - to'.</param>
        /// <returns>The string value of formatting the <paramref name="range" />.</returns>
        public static string? Format<T>(IRange<T>? range, Func<T?, string?>? formatter = null, string? localizedStringOn = null, string? localizedStringFrom = null, string? localizedStringTo = null, string? localizedStringFromTo = null) where T : struct, IComparable<T>
        {
            // A null range, or one with neither bound, gives null rather than an empty string.
            if (range is null || (!range.Start.HasValue && !range.End.HasValue))
            {
                return null;
            }

            formatter ??= ToStringFormatter;

            if (range.Start.HasValue)
            {
                if (range.End.HasValue)
                {
                    // A range with both bounds that fails IsValid formats as null, just like an
                    // empty range.
                    if (!range.IsValid())
                    {
                        return null;
                    }

                    // Equal bounds collapse to a single value, optionally prefixed by the
                    // localized 'on' and a space.
                    if (EqualityComparer<T?>.Default.Equals(range.Start, range.End))
                    {
                        var builder = new StringBuilder();
                        if (!string.IsNullOrEmpty(localizedStringOn))
                        {
                            builder.Append(localizedStringOn).Append(' ');
                        }
                        return builder.Append(formatter(range.Start)).ToString();
                    }

                    // The 'from - to' template takes the start as {0} and the end as {1}; the
                    // default uses an arrow.
                    if (string.IsNullOrEmpty(localizedStringFromTo))
                    {
                        localizedStringFromTo = "{0} → {1}";
                    }
                    return string.Format(localizedStringFromTo, formatter(range.Start), formatter(range.End));
                }
            }

            // Only one bound is set here: a missing start prints an open-start "→ end", and
            // otherwise the range is open-ended as "start →".
            if (!range.Start.HasValue)
            {
                if (string.IsNullOrEmpty(localizedStringTo))
                {
                    return $"→ {formatter(range.End)}";
                }

                return $"{localizedStringTo} {formatter(range.End)}";
            }

            if (string.IsNullOrEmpty(localizedStringFrom))
            {
                return $"{formatter(range.Start)} →";
            }

            return $"{localizedStringFrom} {formatter(range.Start)}";
        }

        #region Private methods

        private static string? ToStringFormatter<T>(T? value) where T : struct
        {
            if (value is null)
            {
                return null;
            }

            return value.ToString();
        }

        #endregion
    }
}
