/*
 * Names the total tied to a rate plan detail amount variation: the reservation (1), the
 * reservation detail (2) or the reservation detail rate plan (3); the default 0 matches none of
 * them.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum ReservationDetailRatePlanDetailAmountVariationType
{
    [Display(Name = "ReservationTotalAmountIncreaseOrDecrease_ReservationDetailRatePlanDetailAmountVariationType")]
    ReservationTotalAmountIncreaseOrDecrease = 1,

    [Display(Name = "ReservationDetailTotalAmountIncreaseOrDecrease_ReservationDetailRatePlanDetailAmountVariationType")]
    ReservationDetailTotalAmountIncreaseOrDecrease = 2,

    [Display(Name = "ReservationDetailRatePlanTotalAmountIncreaseOrDecrease_ReservationDetailRatePlanDetailAmountVariationType")]
    ReservationDetailRatePlanTotalAmountIncreaseOrDecrease = 3,
}
