/*
 * Occupant categories numbered 0 to 3, with Full as the default value.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum MacroOccupantType
{
    [Display(Name = "Full_MacroOccupantType")]
    Full = 0,

    [Display(Name = "Discounted_MacroOccupantType")]
    Discounted = 1,

    [Display(Name = "Free_MacroOccupantType")]
    Free = 2,

    [Display(Name = "Pet_MacroOccupantType")]
    Pet = 3,
}
