/*
 * Extension helpers that drop the part of a DateTime below a chosen unit and turn a date's month
 * number into MonthType.
 */
using Telvevan.Common.Enums;

namespace Telvevan.Common.Helpers;

public static partial class DateTimeHelper
{
    public static DateTime Truncate(this DateTime dateTime, TruncateDateTimePrecisionType truncatePrecisionType)
    {
        TimeSpan time = truncatePrecisionType switch
        {
            TruncateDateTimePrecisionType.Seconds => TimeSpan.FromSeconds(1),
            TruncateDateTimePrecisionType.Minutes => TimeSpan.FromMinutes(1),
            TruncateDateTimePrecisionType.Hours => TimeSpan.FromHours(1),
            TruncateDateTimePrecisionType.Days => TimeSpan.FromDays(1),
            _ => TimeSpan.FromMilliseconds(1),
        };

        // Subtracts the ticks left over after whole units. For example, 10:15:42.5 at Minutes
        // loses 42.5 seconds and gives 10:15:00, and Days gives midnight.
        return dateTime.AddTicks(-(dateTime.Ticks % time.Ticks));
    }

    public static MonthType GetMonthType(this DateOnly date)
    {
        // Casts the month number, 1 to 12, straight to MonthType with no range check.
        return (MonthType)date.Month;
    }

    public static MonthType GetMonthType(this DateTime date)
    {
        return (MonthType)date.Month;
    }
}
