using Telvevan.Common.Extensions;

namespace Telvevan.Common.Helpers;

public static partial class DateTimeHelper
{
    /// <summary>
    /// Returns 7 DayOfWeek enumems order by first day of the week, starting with <paramref name="startDayOfWeek"/>.
    /// </summary>
    /// <param name="startDayOfWeek">The first day of the week returned in the array.</param>
    public static DayOfWeek[] GetWeekDays(DayOfWeek startDayOfWeek = DayOfWeek.Monday)
    {
        DayOfWeek[] array = new DayOfWeek[7];
        for (int i = 0; i < 7; i++)
        {
            // Modulo 7 wraps back to Sunday: starting on Saturday gives Saturday, Sunday, Monday
            // and so on.
            array[i] = (DayOfWeek)(((int)startDayOfWeek + i) % 7);
        }

        return array;
    }

    /// <summary>
    /// Returns IEnumerable groups of 7 dates for every week of current month and from the <paramref name="startDayOfWeek"/>.
    /// </summary>
    /// <param name="year">The year of the dates.</param>
    /// <param name="month">The month of teh dates.</param>
    /// <param name="startDayOfWeek">The first day of the group of weeks (position 1 of each week group).</param>
    /// <param name="minWeeks">The mimum number of weeks to return.</param>
    /// <param name="includeAdjacentMonthDates">If dates are part of other months than the provided <paramref name="month"/> and <paramref name="year"/>, they are either included or not included in the result.</param>
    public static IEnumerable<DateOnly?[]> GetMonthDates(int year, int month, DayOfWeek startDayOfWeek = DayOfWeek.Monday, int? minWeeks = default, bool includeAdjacentMonthDates = false)
    {
        DateOnly firstDayOfMonth = new DateOnly(year, month, 1),
            lastDayOfMonth = firstDayOfMonth.AddMonths(1).AddDays(-1),
            currentDate = firstDayOfMonth.StartDateOfWeek(startDayOfWeek);

        int weekCount = 0;

        // Always outputs whole weeks up to the month's last day, then pads with more weeks until
        // minWeeks is reached; the padding weeks hold only null entries unless adjacent dates are
        // included.
        while (currentDate <= lastDayOfMonth || (minWeeks.HasValue && weekCount < minWeeks.Value))
        {
            var week = new DateOnly?[7];

            for (int dayIndex = 0; dayIndex < 7; dayIndex++)
            {
                week[dayIndex] = ((currentDate >= firstDayOfMonth) && (currentDate <= lastDayOfMonth)) || includeAdjacentMonthDates ? currentDate : null;
                currentDate = currentDate.AddDays(1);
            }

            weekCount++;

            yield return week;
        }
    }
}
