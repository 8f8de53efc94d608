/*
 * Describes a relative analytics date range: a competence date shift, a length and an offset each
 * paired with its own time unit, plus optional start and end times.
 */
using Telvevan.Common.Enums;
using Telvevan.MVVM.Enums;

namespace Telvevan.MVVM.Abstractions;

public interface IAnalyticsDateRangeConfiguration
{
    AnalyticsCompetenceDateShiftType CompetenceDateShift { get; set; }

    int Length { get; set; }

    TimeUnitType LengthTimeUnit { get; set; }

    int Offset { get; set; }

    TimeUnitType OffsetTimeUnit { get; set; }

    TimeOnly? StartTime { get; set; }

    TimeOnly? EndTime { get; set; }
}
