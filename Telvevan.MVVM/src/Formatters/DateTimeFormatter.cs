using Telvevan.Common.Extensions;
using Telvevan.Common.Models;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Telvevan.MVVM.Formatters
{
    /// <summary>
    /// Static class for handling <see cref="DateTime" />, <see cref="TimeSpan" />, <see cref="DateOnly" />, <see cref="TimeOnly" />
    /// and types <see cref="DateRange" />, <see cref="DateTimeRange" />, <see cref="TimeRange" /> formatting and parsing.
    /// </summary>
    public static partial class DateTimeFormatter
    {
        /// <summary>
        /// Backward compatibility for format 'dd-MM-yy'
        /// </summary>
        public const string DATE_COMPAT_SHORT_YEAR_FORMAT = "dd-MM-yy";

        /// <summary>
        /// Backward compatibility for format 'dd-MM-yyyy'
        /// </summary>
        public const string DATE_COMPAT_FULL_YEAR_FORMAT = "dd-MM-yyyy";

        /// <summary>
        /// Time format 'HH:mm'
        /// </summary>
        public const string TIME_HOURS_MINUTES_FORMAT = "HH:mm";

        /// <summary>
        /// Array containing the 3 formats 'ddMMyyyy', 'ddMMyy', and 'ddMM' to allow for the correct conversion of a date in a string.
        /// </summary>
        public static readonly string[] DATE_PARSE_FORMATS = new[] { "ddMMyyyy", "ddMMyy", "ddMM" };

        /// <summary>
        /// Array containing the format 'HHmm' to allow for the correct conversion of a time in a string.
        /// </summary>
        public static readonly string[] TIME_PARSE_FORMATS = new[] { "HHmm" };

        /// <summary>
        /// Formats the <paramref name="date" /> passed using the specified format <paramref name="format" />, or
        /// just <see cref="DATE_COMPAT_FULL_YEAR_FORMAT" /> if the format is <see langword="null" />.
        /// </summary>
        /// <param name="date">The date to format.</param>
        /// <param name="format">The format must be compatible with the .NET Format.</param>
        /// <param name="culture">The culture for formatting the date. If it's <see langword="null" />, will be used <see cref="CultureInfo.InvariantCulture" />.</param>
        [return: NotNullIfNotNull(nameof(date))]
        public static string? Format(DateOnly? date, string? format = null, CultureInfo? culture = null)
        {
            // A date is widened to midnight so the DateTime overload applies the same default
            // format and invariant culture; null stays null.
            DateTime? theDate = date is null ? null : (DateTime?)date.Value.ToDateTime(TimeOnly.MinValue);
            return Format(theDate, format, culture);
        }

        /// <summary>
        /// Formats the <paramref name="dateTime" /> indicated using the specified format <paramref name="format" />, or
        /// <see cref="DATE_COMPAT_FULL_YEAR_FORMAT" /> if the format is <see langword="null" />.
        /// </summary>
        /// <param name="dateTime">The date to format.</param>
        /// <param name="format">The format must be compatible with the .NET Format.</param>
        /// <param name="culture">The culture for formatting the date. If it's <see langword="null" />, will be used <see cref="CultureInfo.InvariantCulture" />.</param>
        [return: NotNullIfNotNull(nameof(dateTime))]
        public static string? Format(DateTime? dateTime, string? format = null, CultureInfo? culture = null)
        {
            if (!dateTime.HasValue)
            {
                return null;
            }
            return dateTime.Value.ToString(format ?? DATE_COMPAT_FULL_YEAR_FORMAT, culture ?? CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Formats the time passed <paramref name="time" /> using the specified format <paramref name="format" />, or <see cref="TIME_HOURS_MINUTES_FORMAT" /> if the format is <see langword="null" />.
        /// </summary>
        /// <param name="time">The time to format.</param>
        /// <param name="format">The format must be compatible with the .NET Format.</param>
        /// <param name="culture">The culture for formatting the date. If it's <see langword="null" />, will be used <see cref="CultureInfo.InvariantCulture" />.</param>
        [return: NotNullIfNotNull(nameof(time))]
        public static string? Format(TimeOnly? time, string? format = null, CultureInfo? culture = null)
        {
            if (!time.HasValue)
            {
                return null;
            }
            return time.Value.ToString(format ?? TIME_HOURS_MINUTES_FORMAT, culture ?? CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Formats the <paramref name="timeSpan" /> indicated using the format indicated, <paramref name="format" />, or <see cref="TIME_HOURS_MINUTES_FORMAT" /> if the format is <see langword="null" />.
        /// </summary>
        /// <param name="timeSpan">The time span to format.</param>
        /// <param name="format">The format must be compatible with the .NET Format.</param>
        /// <param name="culture">The culture for formatting the date. If it's <see langword="null" />, will be used <see cref="CultureInfo.InvariantCulture" />.</param>
        [return: NotNullIfNotNull(nameof(timeSpan))]
        public static string? Format(TimeSpan? timeSpan, string? format = null, CultureInfo? culture = null)
        {
            if (!timeSpan.HasValue)
            {
                return null;
            }
            var timeSpanFormat = format ?? TIME_HOURS_MINUTES_FORMAT;
            // TimeSpan custom formats only accept lowercase h, m and s, so unescaped uppercase H,
            // M and S are lowered first. With the default "HH:mm", the result is "hh:mm".
            timeSpanFormat = LowerTimeSpanKeyChars().Replace(timeSpanFormat, match =>
            {
                return match.Value.ToLower();
            });
            // Every unescaped character other than h, m, s or a backslash is backslash-escaped so
            // TimeSpan treats it as a literal. With the default, "hh:mm" becomes "hh\:mm", and
            // 1.02:05 then prints as "02:05", because days are not part of the format.
            timeSpanFormat = EscapeTimeSpanFormatInvalidChars().Replace(timeSpanFormat, "\\$1");
            return timeSpan.Value.ToString(timeSpanFormat, culture ?? CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Formats the range of dates <see cref="DateRange" /> using the specified parameters.
        /// </summary>
        /// <param name="dateRange">The an instance of <see cref="DateRange" />.</param>
        /// <param name="dateRangeDaysCountFormatType">The type of representation for displaying the days count in the <paramref name="dateRange" />.</param>
        /// <param name="format">
        /// The format must be compatible with the .NET Format.<br />
        /// If the format is <see langword="null" />, will be used <see cref="DATE_COMPAT_FULL_YEAR_FORMAT" />.
        /// </param>
        /// <param name="culture">The culture for formatting the date. If it's <see langword="null" />, will be used <see cref="CultureInfo.InvariantCulture" />.</param>
        /// <param name="localizedStringOn">The localized 'on'.</param>
        /// <param name="localizedStringFrom">The localized 'from'.</param>
        /// <param name="localizedStringTo">The localized 'to'.</param>
        /// <param name="localizedStringFromTo">The localized 'from - to'.</param>
        /// <param name="localizedStringOneDay">The localized 'one day'.</param>
        /// <param name="localizedStringMultiDays">The localized 'multi days'.</param>
        ///  <returns>The string of the formatted <paramref name="dateRange" />.</returns>
        public static string FormatRange(DateRange? dateRange, DateRangeDaysCountFormatType dateRangeDaysCountFormatType = DateRangeDaysCountFormatType.None,
            string? format = null, CultureInfo? culture = null,
            string? localizedStringOn = null, string? localizedStringFrom = null, string? localizedStringTo = null, string? localizedStringFromTo = null,
            string? localizedStringOneDay = null, string? localizedStringMultiDays = null)
        {
            var textResult = RangeFormatter.Format(dateRange, (value) =>
            {
                return Format(value, format, culture);
            }, localizedStringOn, localizedStringFrom, localizedStringTo, localizedStringFromTo);

            // Null comes from RangeFormatter when the range is null, has no bounds, or is not
            // valid; the null-forgiving return passes it on unchanged.
            if (string.IsNullOrEmpty(textResult))
            {
                return textResult!;
            }

            if (dateRangeDaysCountFormatType == DateRangeDaysCountFormatType.None)
            {
                return textResult;
            }

            // The count is only computed when both bounds are set. Any missing bound yields null,
            // and a negative difference is ignored, so open or reversed ranges show no count.
            int? daysCountBetween = dateRange?.End?.DayNumber - dateRange?.Start?.DayNumber;
            if (daysCountBetween is null || daysCountBetween < 0)
            {
                return textResult;
            }

            // A single-day range always shows 1, whatever the count type, since otherwise the
            // exclusive count would be 0.
            if (daysCountBetween == 0)
            {
                if (string.IsNullOrEmpty(localizedStringOneDay))
                {
                    return $"{textResult} (1)";
                }
                // The localized template receives the count as argument {0}, for example "{0}
                // day".
                return $"{textResult} ({string.Format(localizedStringOneDay, 1)})";
            }

            // With the end date included, 1 to 5 March gives 4 + 1 = 5 days. Any other type except
            // None keeps the plain difference, 4.
            if (dateRangeDaysCountFormatType == DateRangeDaysCountFormatType.IncludedEndDate)
            {
                daysCountBetween = daysCountBetween + 1;
            }

            if (string.IsNullOrEmpty(localizedStringMultiDays))
            {
                return $"{textResult} ({daysCountBetween})";
            }
            return $"{textResult} ({string.Format(localizedStringMultiDays, daysCountBetween)})";
        }

        /// <summary>
        /// Formats the range of <see cref="DateTime" /><see cref="DateTimeRange" /> using the specified parameters.
        /// </summary>
        /// <param name="dateTimeRange">The an instance of <see cref="DateTimeRange" />.</param>
        /// <param name="format">
        /// The format must be compatible with the .NET Format.<br />
        /// If the format is <see langword="null" />, will be used <see cref="DATE_COMPAT_FULL_YEAR_FORMAT" />.
        /// </param>
        /// <param name="culture">The culture for formatting the date. If it's <see langword="null" />, will be used <see cref="CultureInfo.InvariantCulture" />.</param>
        /// <param name="localizedStringOn">The localized 'on'.</param>
        /// <param name="localizedStringFrom">The localized 'from'.</param>
        /// <param name="localizedStringTo">The localized 'to'.</param>
        /// <param name="localizedStringFromTo">The localized 'from - to'.</param>
        /// <returns>The string of the formatted date time range <paramref name="dateTimeRange" />.</returns>
        public static string FormatRange(DateTimeRange? dateTimeRange, string? format = null, CultureInfo? culture = null,
            string? localizedStringOn = null, string? localizedStringFrom = null, string? localizedStringTo = null, string? localizedStringFromTo = null)
        {
            return RangeFormatter.Format(dateTimeRange, (value) =>
            {
                return Format(value, format, culture);
            }, localizedStringOn, localizedStringFrom, localizedStringTo, localizedStringFromTo);
        }

        /// <summary>
        /// Formats the range of <see cref="TimeOnly" /><see cref="TimeRange" /> using the specified parameters.
        /// </summary>
        /// <param name="timeRange">The an instance of <see cref="TimeRange" />.</param>
        /// <param name="format">
        /// The format must be compatible with the .NET Format.<br />
        /// If the format is <see langword="null" />, will be used <see cref="TIME_HOURS_MINUTES_FORMAT" />.
        /// </param>
        /// <param name="culture">The culture for formatting the date. If it's <see langword="null" />, will be used <see cref="CultureInfo.InvariantCulture" />.</param>
        /// <param name="localizedStringOn">The localized 'on'.</param>
        /// <param name="localizedStringFrom">The localized 'from'.</param>
        /// <param name="localizedStringTo">The localized 'to'.</param>
        /// <param name="localizedStringFromTo">The localized 'from - to'.</param>
        /// <returns>The string of the formatted time range <paramref name="timeRange" />.</returns>
        public static string FormatRange(TimeRange? timeRange, string? format = null, CultureInfo? culture = null,
            string? localizedStringOn = null, string? localizedStringFrom = null, string? localizedStringTo = null, string? localizedStringFromTo = null)
        {
            return RangeFormatter.Format(timeRange, (value) =>
            {
                return Format(value, format, culture);
            }, localizedStringOn, localizedStringFrom, localizedStringTo, localizedStringFromTo);
        }

        /// <summary>
        /// Parses the string passed <paramref name="text" /> and attempts to convert it to a <see cref="DateOnly" />.<br />
        /// Supported formats are: ddMM, ddMMyy, ddMMyyyy.
        /// </summary>
        /// <param name="text">The string to parse.</param>
        /// <param name="date">The parsed <see cref="DateOnly" /> or <see langword="null" /> if it is not possible to parse.</param>
        /// <returns>Returns <see langword="true" /> if it is possible to parse the string.</returns>
        public static bool TryParseString(string? text, [NotNullWhen(true)] out DateOnly? date)
        {
            date = null;
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            // Input starting with "d" (either case) means today, with an optional signed offset
            // after the first '+' or '-'. For example "d+3" is three days from now and "d-2" is
            // two days ago. Any text after the sign that does not parse as an int leaves plain
            // today and still returns true.
            if (text.StartsWith("d", StringComparison.OrdinalIgnoreCase))
            {
                // This uses local time, so the meaning of "today" follows the machine's time zone.
                var theCheckChangesDateTime = DateTime.Now;
                date = DateOnly.FromDateTime(theCheckChangesDateTime.Date);
                var operationIndex = text.IndexOfAny(new char[] { '+', '-' });
                if (operationIndex != -1
                    && operationIndex < (text.Length - 1)
                    && int.TryParse(text.Substring(operationIndex + 1), out var daysToPlusOrMinus))
                {
                    // The offset is read after the sign, so the sign character itself chooses the
                    // direction of the shift.
                    date = date.Value.AddDays(daysToPlusOrMinus * (text[operationIndex] == '-' ? -1 : 1));
                }
            }
            else
            {
                // Clean the string.
                text = OnlyNumberRegex().Replace(text, string.Empty);

                if (string.IsNullOrWhiteSpace(text))
                {
                    return false;
                }
                // No culture is passed, so the current culture is used. "ddMM" has no year, so the
                // current year is assumed; "ddMMyy" maps the two-digit year through the culture
                // calendar's century window.
                if (!DateOnly.TryParseExact(text, DATE_PARSE_FORMATS, out var dt))
                {
                    return false;
                }
                date = dt;
            }
            return true;
        }

        /// <summary>
        /// Parses the string passed <paramref name="text" /> and attempts to convert it to a <see cref="DateTime" />.<br />
        /// Supported date formats are: ddMM, ddMMyy, ddMMyyyy.<br />
        /// The <paramref name="specifyKind" /> parameter is optional and indicates the <see cref="DateTimeKind" /> setting (Utc, Local, or Unspecified) of a <see cref="DateTime" />.
        /// </summary>
        /// <param name="text">The string to parse.</param>
        /// <param name="dateTime">The parsed <see cref="DateTime" /> or <see langword="null" /> if it is not possible to parse.</param>
        /// <param name="specifyKind">A value of <see cref="DateTimeKind" /> that indicates the desired <see cref="DateTimeKind" /> setting. Value can be Utc, Local, or Unspecified.</param>
        /// <returns>Returns <see langword="true" /> if it is possible to parse the string.</returns>
        public static bool TryParseString(string? text, [NotNullWhen(true)] out DateTime? dateTime, DateTimeKind specifyKind = DateTimeKind.Utc)
        {
            if (TryParseString(text, out DateOnly? dateOnly))
            {
                // The day is taken at midnight UTC. For other kinds, SpecifyKind only relabels the
                // value and does not shift the clock time.
                dateTime = (dateOnly!.Value).ToUtcDateTime();
                if (specifyKind != DateTimeKind.Utc)
                {
                    dateTime = DateTime.SpecifyKind(dateTime.Value, specifyKind);
                }
                return true;
            }
            dateTime = null;
            return false;
        }

        /// <summary>
        /// Parses the string passed <paramref name="text" /> and attempts to convert it to a <see cref="TimeOnly" />.<br />
        /// Supported formats are: HHmm.
        /// </summary>
        /// <param name="text">The string to parse.</param>
        /// <param name="time">The parsed <see cref="TimeOnly" /> or <see langword="null" /> if it is not possible to parse.</param>
        /// <returns>Returns <see langword="true" /> if it is possible to parse the string.</returns>
        public static bool TryParseString(string? text, [NotNullWhen(true)] out TimeOnly? time)
        {
            time = null;
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            // Clean the string.
            text = OnlyNumberRegex().Replace(text, string.Empty);

            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }
            if (!TimeOnly.TryParseExact(text, TIME_PARSE_FORMATS, out var t))
            {
                return false;
            }
            time = t;
            return true;
        }

        /// <summary>
        /// Parses the string passed <paramref name="text" /> and attempts to convert it to a <see cref="TimeSpan" />.<br />
        /// Supported formats are: HHmm.
        /// </summary>
        /// <param name="text">The string to parse.</param>
        /// <param name="timeSpan">The parsed <see cref="TimeSpan" /> or <see langword="null" /> if it is not possible to parse.</param>
        /// <returns>Returns <see langword="true" /> if it is possible to parse the string.</returns>
        public static bool TryParseString(string? text, [NotNullWhen(true)] out TimeSpan? timeSpan)
        {
            if (TryParseString(text, out TimeOnly? timeOnly))
            {
                // The value always lies between 00:00 and 23:59, because it passes through
                // TimeOnly first.
                timeSpan = ((TimeOnly)timeOnly!).ToTimeSpan();
                return true;
            }
            timeSpan = null;
            return false;
        }

        #region Private methods

        /// <summary>
        /// This matches one unescaped character that is not a TimeSpan specifier or a backslash, so
        /// it can be quoted as a literal.
        /// </summary>
        [GeneratedRegex(@"(?<!\\)([^hms\\])")]
        private static partial Regex EscapeTimeSpanFormatInvalidChars();

        /// <summary>
        /// This matches unescaped uppercase H, M and S, which DateTime-style formats use but
        /// TimeSpan rejects.
        /// </summary>
        [GeneratedRegex(@"(?<!\\)[HMS]")]
        private static partial Regex LowerTimeSpanKeyChars();

        [GeneratedRegex(@"([^0-9])", RegexOptions.Compiled)]
        private static partial Regex OnlyNumberRegex();

        #endregion
    }
}
