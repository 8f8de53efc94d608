/*
 * Flags naming the main projects; None is 0, and ZalsaTro | FendeZa is 3.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

[Flags]
public enum MainProjectType
{
    None = 0,

    [Display(Name = "ZalsaTro_MainProjectType")]
    ZalsaTro = 1,

    [Display(Name = "FendeZa_MainProjectType")]
    FendeZa = 2
}
