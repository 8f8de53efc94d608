/*
 * Prime entry sections, with Give as 0 and the default and Take as 1.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum PrimeEntrySectionType
{
    [Display(Name = "Give_PrimeEntrySectionType")]
    Give = 0,

    [Display(Name = "Take_PrimeEntrySectionType")]
    Take = 1
}
