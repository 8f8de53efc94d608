/*
 * Amount variation on a reservation detail rate plan, with a single member numbered 1.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum ReservationDetailRatePlanAmountVariationType
{
    [Display(Name = "TotalAmountIncreaseOrDecrease_ReservationDetailRatePlanAmountVariationType")]
    TotalAmountIncreaseOrDecrease = 1,
}
