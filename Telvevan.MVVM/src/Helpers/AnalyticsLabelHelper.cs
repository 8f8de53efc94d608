using Telvevan.Common.Enums;
using Telvevan.Common.Extensions;
using Telvevan.Common.Models;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Enums;
using Telvevan.MVVM.Formatters;
using Telvevan.MVVM.Models;

namespace Telvevan.MVVM.Helpers;

/// <summary>
/// Provides helper methods for calculating analytics date ranges based on configurable offsets and period lengths.
/// </summary>
public static class AnalyticsLabelHelper
{
    /// <summary>
    /// Calculates an <see cref="DateRange"/> by applying an offset and a period length to a reference date.
    /// </summary>
    /// <remarks>This method mirrors the UI logic for "Scostamento" (Offset) and "Durata" (Period Length). It
    /// is suitable for generating date ranges used in analytical reports.</remarks>
    /// <param name="dateRangesConfigurations">A list of ranges configuration to apply.</param>
    /// <param name="referenceDate">The base date upon which calculations are performed.</param>
    /// <returns>A new <see cref="DateRange"/> representing the calculated start and end dates.</returns>
    /// <exception cref="ArgumentException">Thrown if <paramref name="dateRangesConfigurations"/> is invalid.</exception>
    public static AnalyticsLabelDateRange GetAnalyticsDateRange(List<IAnalyticsDateRangeConfiguration> dateRangesConfigurations, DateOnly referenceDate)
    {
        // Only the first configuration is used; an empty list makes First throw
        // InvalidOperationException rather than the documented ArgumentException.
        IAnalyticsDateRangeConfiguration dateRangeConfiguration = dateRangesConfigurations.First();
        if (dateRangeConfiguration.Length <= 0)
        {
            throw new ArgumentException("Invalid period length, it must be greater than 0.");
        }

        // The shift runs before the offset, so the offset counts from the aligned period start
        // rather than from the raw reference date.
        referenceDate = ApplyDateShift(referenceDate, dateRangeConfiguration.CompetenceDateShift);

        //// 1. Calcolo la data di inizio definitiva del range reale
        DateOnly rangeStartDate = AddTimeUnit(referenceDate, dateRangeConfiguration.OffsetTimeUnit, dateRangeConfiguration.Offset);
        //// 2. Calcolo la data di fine (che in logica Start/End Mensile è solo il confine superiore)
        DateOnly rangeEndDate = AddTimeUnit(rangeStartDate, dateRangeConfiguration.LengthTimeUnit, dateRangeConfiguration.Length);

        // The end is exclusive after AddTimeUnit, so one day is taken off to make it inclusive.
        // With a month shift, offset 0 and length 1 month, a reference of 15 March gives 1 March
        // to 31 March.
        AnalyticsLabelDateRange analyticsLabelDateRange = new()
        {
            DateRange = new DateRange
            {
                Start = rangeStartDate,
                End = rangeEndDate.AddDays(-1)
            }
        };

        // A time range is set only when both times are present; a single configured time is
        // dropped.
        if (dateRangeConfiguration.StartTime == null || dateRangeConfiguration.EndTime == null)
        {
            analyticsLabelDateRange.TimeRange = null;
        }
        else
        {
            analyticsLabelDateRange.TimeRange = new TimeRange
            {
                Start = dateRangeConfiguration.StartTime.Value,
                End = dateRangeConfiguration.EndTime.Value
            };
        }

        return analyticsLabelDateRange;
    }

    /// <summary>
    /// Applies the configured date shift to the reference date, aligning it to a specific period start (week, month, or year).
    /// </summary>
    public static DateOnly ApplyDateShift(DateOnly referenceDate, AnalyticsCompetenceDateShiftType shiftType)
    {
        return shiftType switch
        {
            AnalyticsCompetenceDateShiftType.None => referenceDate,
            AnalyticsCompetenceDateShiftType.FirstDayOfTheWeek => referenceDate.StartDateOfWeek(DayOfWeek.Monday),
            AnalyticsCompetenceDateShiftType.FirstDayOfTheMonth => referenceDate.AddDays(1 - referenceDate.Day),
            AnalyticsCompetenceDateShiftType.FirstDayOfTheYear => referenceDate.AddDays(1 - referenceDate.DayOfYear),
            _ => throw new ArgumentException("Invalid competence date shift type.")
        };
    }

    /// <summary>
    /// Applies a specific time amount to a given date based on the selected <see cref="TimeUnitType"/>.
    /// </summary>
    public static DateOnly AddTimeUnit(DateOnly date, TimeUnitType unit, int amount)
    {
        return unit switch
        {
            TimeUnitType.Day => date.AddDays(amount),
            TimeUnitType.Week => date.AddDays(amount * 7),
            TimeUnitType.Month => date.AddMonths(amount),
            TimeUnitType.Year => date.AddYears(amount),
            _ => throw new ArgumentException("Invalid length time unit type.")
        };
    }

    /// <summary>
    /// Analyzes a raw input string and determines its numeric value and presentation format
    /// (absolute integer/currency amount or percentage rate).
    /// </summary>
    /// <param name="formula">The input string to analyze.</param>
    /// <returns>A tuple containing the parsed value and its corresponding type.</returns>
    /// <exception cref="ArgumentException">Thrown if the input string is null or empty.</exception>
    public static (decimal value, AmountValueType valueType) ParseLabelFormula(string formula)
    {
        if (string.IsNullOrEmpty(formula))
        {
            throw new ArgumentException("Unable to parse empty formula.");
        }

        // Scenario A: Percentage value (e.g., "25.5%")
        if (formula.EndsWith('%'))
        {
            // The trailing percent sign is stripped and the rest is parsed with invariant culture,
            // so "25.5%" gives 25.5.
            string numericPart = formula[..^1];
            if (float.TryParse(numericPart, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out float percentageValue))
            {
                // Returns AmountValueType.Percentage
                return ((decimal)percentageValue, AmountValueType.Percentage);
            }
            else
            {
                // An unparsable percentage yields zero instead of throwing, unlike an unparsable
                // amount, which throws below.
                return (decimal.Zero, AmountValueType.Percentage);
            }
        }

        // Scenario B: Absolute amount/quantity (e.g., "1500.00" or "-50.25")
        if (decimal.TryParse(formula, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal amountValue))
        {
            // Returns AmountValueType.Value
            return (amountValue, AmountValueType.Value);
        }

        // Scenario C: Unrecognizable formatting fallback
        throw new InvalidOperationException("Unable to parse formula.");
    }

    /// <summary>
    /// Formats with two decimals and invariant culture, the inverse of ParseLabelFormula; an
    /// unknown type gives an empty string.
    /// </summary>
    public static string GetLabelFormula(decimal amount, AmountValueType type)
    {
        return type switch
        {
            AmountValueType.Value => CurrencyFormatter.Format(amount, 2, removeSymbol: true, culture: System.Globalization.CultureInfo.InvariantCulture),
            AmountValueType.Percentage => NumberFormatter.Format(amount, 2, suffix: "%", culture: System.Globalization.CultureInfo.InvariantCulture),
            _ => string.Empty
        };
    }
}
