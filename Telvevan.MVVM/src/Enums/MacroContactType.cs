/*
 * Contact channel kinds numbered 1 to 6; unlike most enums here, each display key is the bare
 * member name with no type suffix.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum MacroContactType
{
    [Display(Name = "Email")]
    Email = 1,

    [Display(Name = "Phone")]
    Phone = 2,

    [Display(Name = "Pec")]
    Pec = 3,

    [Display(Name = "Social")]
    Social = 4,

    [Display(Name = "Fax")]
    Fax = 5,

    [Display(Name = "SdICode")]
    SdICode = 6
}
