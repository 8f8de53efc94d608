using System.Collections.Immutable;
using Telvevan.Common.Enums;
using Telvevan.Common.Extensions;
using Telvevan.Common.Models;

namespace Telvevan.Common.Helpers;

public static partial class DateTimeHelper
{
    public enum TruncateDateTimePrecisionType
    {
        Milliseconds,
        Seconds,
        Minutes,
        Hours,
        Days
    };

    /// <summary>
    /// The largest second count that AddSeconds can add to the epoch without going past
    /// DateTime.MaxValue.
    /// </summary>
    private static readonly long MAX_UNIX_TIME_SECONDS = (DateTime.MaxValue.Ticks - DateTime.UnixEpoch.Ticks) / TimeSpan.TicksPerSecond;

    /// <summary>
    /// Return the datetime corresponding to the Unix time (seconds from the Unix Epoch, 1970-01-01T00:00:00Z).
    /// </summary>
    /// <param name="seconds">Seconds since the Unix Epoch; zero or negative values return the epoch.</param>
    /// <returns>The corresponding UTC DateTime value. Returns max datetime for values beyond the representable range.</returns>
    public static DateTime FromUnixTimeSeconds(long seconds)
    {
        // Negative times are clamped to the epoch, so pre-1970 instants can't be represented.
        if (seconds <= 0)
        {
            return DateTime.UnixEpoch;
        }

        if (seconds > MAX_UNIX_TIME_SECONDS)
        {
            return DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
        }

        return DateTime.UnixEpoch.AddSeconds(seconds);
    }

    /// <summary>
    /// Converts the DateTime to unix time seconds, taking into account adjustments required to <see cref="DateTime.Kind"/>.
    /// </summary>
    public static long ToUnixTimeSeconds(this DateTime dateTime)
    {
        return ToUnixTimeSeconds(dateTime, TimeZoneInfo.Local);
    }

    internal static long ToUnixTimeSeconds(DateTime dateTime, TimeZoneInfo localTimeZone)
    {
        var convertedTime = dateTime;

        // Only Local values are shifted; Utc and Unspecified ticks are read as UTC as they are.
        if (dateTime.Kind == DateTimeKind.Local)
        {
            // The zone passed in is used only when its rules differ from the machine zone, which
            // lets another zone be supplied without touching TimeZoneInfo.Local.
            var offset = localTimeZone.HasSameRules(TimeZoneInfo.Local)
                ? TimeZoneInfo.Local.GetUtcOffset(dateTime)
                : localTimeZone.GetUtcOffset(DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified));

            // Clamping keeps the ticks in range near DateTime.MinValue or MaxValue, where
            // subtracting the offset could otherwise leave the valid range.
            var ticks = Math.Clamp(dateTime.Ticks - offset.Ticks, DateTime.MinValue.Ticks, DateTime.MaxValue.Ticks);

            // NOTE: Must convert to UTC after subtracting offset, or else the ticks might be outside the range for a DateTimeKind.Local date
            convertedTime = new DateTime(ticks, DateTimeKind.Utc);
        }

        // Instants at or before the epoch return 0, the same as FromUnixTimeSeconds.
        if (convertedTime <= DateTime.UnixEpoch)
        {
            return 0;
        }

        // The cast drops any fraction of a second.
        return (long)(convertedTime - DateTime.UnixEpoch).TotalSeconds;
    }

    /// <summary>
    /// Enumerate dates from a date that correspond to the number of days.
    /// </summary>
    /// <param name="includeStart">Defines if date includes fromDate.</param>
    /// <param name="includeEnd">Defines if date includes the end of perid.</param>
    public static IEnumerable<DateOnly> EnumerateDates(DateOnly fromDate, int days, bool includeStart = true, bool includeEnd = true)
    {
        // A negative day count places endDate before fromDate, and then only the flagged endpoints
        // are yielded.
        var endDate = fromDate.AddDays(days);

        return EnumerateDates(fromDate, endDate, includeStart, includeEnd);
    }

    /// <summary>
    /// Enumerate dates from a date-range.
    /// </summary>
    /// <param name="includeStart">Defines if date includes fromDate.</param>
    /// <param name="includeEnd">Defines if date includes the end of perid.</param>
    public static IEnumerable<DateOnly> EnumerateDates(DateRange dateRange, bool includeStart = true, bool includeEnd = true)
    {
        return EnumerateDates(dateRange.Start.Value, dateRange.End.Value, includeStart, includeEnd);
    }

    /// <summary>
    /// Enumerate dates between two dates.
    /// </summary>
    /// <param name="includeStart">Defines if date includes fromDate.</param>
    /// <param name="includeEnd">Defines if date includes endDate.</param>
    public static IEnumerable<DateOnly> EnumerateDates(this DateOnly fromDate, DateOnly endDate, bool includeStart = true, bool includeEnd = true)
    {
        // Equal dates always yield that one date, whatever the include flags say.
        if (fromDate == endDate)
        {
            yield return fromDate;
            yield break;
        }

        if (includeStart)
        {
            yield return fromDate;
        }

        fromDate = fromDate.AddDays(1);

        while (fromDate < endDate)
        {
            yield return fromDate;
            fromDate = fromDate.AddDays(1);
        }

        if (includeEnd)
        {
            yield return endDate;
        }
    }

    /// <summary>
    /// Deduplicates and sorts a sequence of dates, then groups every run of consecutive
    /// dates into a single inclusive <see cref="DateRange"/>.
    /// </summary>
    /// <param name="source">Dates to group; duplicates and unordered values are accepted.</param>
    /// <returns>The consecutive date ranges in chronological order; empty if <paramref name="source"/> is empty.</returns>
    public static IEnumerable<DateRange> EnumerateDateRanges(IEnumerable<DateOnly> source)
    {
        DateRange? current = null;

        foreach (DateOnly date in source.Distinct().Order())
        {
            // A gap of more than one day closes the current range; equal dates can't occur after
            // Distinct.
            if (current is null || date > current.End!.Value.AddDays(1))
            {
                if (current is not null)
                {
                    yield return current;
                }

                current = new DateRange { Start = date, End = date };
            }
            else if (date == current.End!.Value.AddDays(1))
            {
                // Ranges are mutated while they are still open and are yielded only once closed.
                current.End = date;
            }
        }

        if (current is not null)
        {
            yield return current;
        }
    }

    /// <summary>
    /// Calculates how many complete years have elapsed between a target date and the current date.
    /// Accounts for both date and month to ensure the year rolls over only when the specific
    /// anniversary date has been reached (e.g., checks specific dates like 02/24 when rolling over in 2025).
    /// </summary>
    public static int ElapsedYearsSince(DateOnly today, DateOnly targetDate)
    {
        if (today < targetDate)
        {
            throw new InvalidOperationException($"The '{nameof(today)}' ({today}) cannot be before the '{nameof(targetDate)}' ({targetDate}).");
        }

        int elapsedYears = today.Year - targetDate.Year;

        // Steps back one year when the anniversary hasn't been reached yet: target 2020-03-10 and
        // today 2025-03-09 give 5, then 4. AddYears maps Feb 29 to Feb 28.
        if (targetDate > today.AddYears(-elapsedYears))
        {
            elapsedYears--;
        }

        return elapsedYears;
    }

    /// <summary>
    /// Gets the difference in days between two dates.
    /// </summary>
    /// <returns>The difference in days, positive when <paramref name="date1"/> is later than <paramref name="date2"/>.</returns>
    public static int DifferenceInDays(DateOnly date1, DateOnly date2)
    {
        return date1.DayNumber - date2.DayNumber;
    }

    public static DateOnly Max(DateOnly first, DateOnly second)
    {
        return first > second ? first : second;
    }

    public static DateTime Max(DateTime first, DateTime second)
    {
        return first > second ? first : second;
    }

    public static DateOnly Min(DateOnly first, DateOnly second)
    {
        return first < second ? first : second;
    }

    public static DateTime Min(DateTime first, DateTime second)
    {
        return first < second ? first : second;
    }

    public static bool ContainsLeapDay(DateRange range)
    {
        // Ranges missing either bound never contain a leap day.
        if (range?.Start is null || range.End is null)
        {
            return false;
        }

        for (int year = range.Start!.Value.Year; year <= range.End!.Value.Year; year++)
        {
            if (DateTime.IsLeapYear(year) && range.Contains(new DateOnly(year, 2, 29)))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Merges ALL continuous periods into one.
    /// <para>If we have '[10-20; 20-30; 40-50; 60-70; 70-80 ]', would result in '[10-30; 40-50; 60-80 ]'.</para>
    /// </summary>
    /// <param name="dateRanges">An enumerable of date periods that might or not necessarily be in sequential order.</param>
    /// <param name="maxDaysGap">Maximum days between two nominal ranges, used to enable merging of two periods within the <paramref name="maxDaysGap"/> days.</param>
    public static DateRange[] MergeDateRanges(IEnumerable<DateRange> dateRanges, int maxDaysGap = 0)
    {
        ArgumentNullException.ThrowIfNull(dateRanges);

        // Ranges missing a bound or failing IsValid are dropped without any error.
        DateRange[] ranges = dateRanges
            .Where(period => period.HasBothValues && period.IsValid())
            .OrderBy(dateRange => dateRange.Start)
            .ToArray();

        if (ranges.Length <= 1)
        {
            return ranges;
        }

        var result = ImmutableArray.CreateBuilder<DateRange>();

        // Use the first period as the anchor for comparison
        DateRange current = ranges[0] with { };
        // Copies are made with "with" so that extending End never changes the caller's ranges.
        result.Add(current);

        foreach (DateRange dr in ranges.Skip(1))
        {
            // With maxDaysGap 0 only overlapping ranges or ones sharing an end date merge; 10-20
            // and 21-30 need a gap of 1.
            if (dr.Start!.Value <= current.End!.Value.AddDays(maxDaysGap))
            {
                // Adjoining or overlapping - merge them
                current.End = dr.End > current.End ? dr.End : current.End;
            }
            else
            {
                // No adjacency or overlap - result does not merge them
                current = dr with { };
                result.Add(current);
            }
        }

        return result.ToArray();
    }
}
