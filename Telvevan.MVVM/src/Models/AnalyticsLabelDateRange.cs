using Telvevan.Common.Models;

namespace Telvevan.MVVM.Models
{
    /// <summary>
    /// Date range of an analytics label; TimeRange is null when no time window applies.
    /// </summary>
    public class AnalyticsLabelDateRange
    {
        public DateRange DateRange { get; set; }
        public TimeRange? TimeRange { get; set; }
    }
}
