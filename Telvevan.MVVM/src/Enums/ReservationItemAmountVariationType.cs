/*
 * Amount variation on a reservation item, with a single member numbered 1.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum ReservationItemAmountVariationType
{
    [Display(Name = "TotalAmountIncreaseOrDecrease_ReservationItemAmountVariationType")]
    TotalAmountIncreaseOrDecrease = 1,
}
