/*
 * Shifts of an analytics competence date to the first day of its week, month or year; None is 0,
 * the value an unset CompetenceDateShift holds.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum AnalyticsCompetenceDateShiftType
{
    [Display(Name = "None_AnalyticsCompetenceDateShiftType")]
    None = 0,

    [Display(Name = "FirstDayOfTheWeek_AnalyticsCompetenceDateShiftType")]
    FirstDayOfTheWeek = 1,

    [Display(Name = "FirstDayOfTheMonth_AnalyticsCompetenceDateShiftType")]
    FirstDayOfTheMonth = 2,

    [Display(Name = "FirstDayOfTheYear_AnalyticsCompetenceDateShiftType")]
    FirstDayOfTheYear = 3
}
