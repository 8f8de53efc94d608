/*
 * Declares the formatting and parsing services for dates, times, numbers, currency and their
 * ranges. The NotNullIfNotNull attributes tell nullable analysis that a non-null input always
 * yields a non-null string, so callers passing a known value need no null check on the result.
 */
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using Telvevan.Common.Models;
using Telvevan.MVVM.Formatters;

namespace Telvevan.MVVM.Abstractions;

public interface IApplicationConfiguration
{
    [return: NotNullIfNotNull(nameof(date))]
    string? FormatDate(DateOnly? date);

    string FormatDateRange(DateRange dateRange, DateRangeDaysCountFormatType dateRangeDaysCountFormatType = DateRangeDaysCountFormatType.None);

    [return: NotNullIfNotNull(nameof(dateTime))]
    string? FormatDateTime(DateTime? dateTime);

    string FormatDateTimeRange(DateTimeRange dateTimeRange);

    [return: NotNullIfNotNull(nameof(time))]
    string? FormatTime(TimeOnly? time);

    string FormatTimeRange(TimeRange timeRange);

    [return: NotNullIfNotNull(nameof(value))]
    string? FormatNumber<T>(T? value, int? decimals = null, string? suffix = null);

    /// <summary>
    /// The range overload constrains T to a value type implementing INumber&lt;T&gt;, while
    /// FormatNumber accepts any T.
    /// </summary>
    string FormatNumberRange<T>(IRange<T> range, int? decimals = null, string? suffix = null) where T : struct, INumber<T>;

    [return: NotNullIfNotNull(nameof(value))]
    string? FormatCurrency(decimal? value, int? decimals = null, bool showSymbol = false, string? symbol = null);

    string FormatCurrencyRange(RangeBase<decimal> range, int? decimals = null, bool showSymbol = false, string? symbol = null);

    /// <summary>
    /// Nullable analysis treats number as non-null only when this returns true.
    /// </summary>
    bool TryParseStringNumber<T>(string? text, [NotNullWhen(true)] out T? number);
}
