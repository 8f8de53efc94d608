/*
 * Day count modes for FormatDateRange, implicitly numbered 0 to 2, with None as that parameter's
 * default.
 */
namespace Telvevan.MVVM.Formatters;

public enum DateRangeDaysCountFormatType
{
    None = 0,
    ExcludedEndDate,
    IncludedEndDate
}
