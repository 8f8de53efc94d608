/*
 * Document cycle with None at 0 and Passive and Active at -1 and 1, so negating the value of one
 * gives the other.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum DocumentCycleType
{
    [Display(Name = "None_DocumentCycleType")]
    None = 0,

    [Display(Name = "Passive_DocumentCycleType")]
    Passive = -1,

    [Display(Name = "Active_DocumentCycleType")]
    Active = 1
}
