/*
 * Reservation amount variations, on the reservation total (1) or on a detail total (2); the
 * default 0 matches no member.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum ReservationAmountVariationType
{
    [Display(Name = "TotalAmountIncreaseOrDecrease_ReservationAmountVariationType")]
    TotalAmountIncreaseOrDecrease = 1,
    [Display(Name = "DetailTotalAmountIncreaseOrDecrease_ReservationAmountVariationType")]
    DetailTotalAmountIncreaseOrDecrease = 2,
}
