/*
 * Flags selecting extra entities to load with a city lookup.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

[Flags]
public enum CityLookupAdditionalEntityMask
{
    None = 0,

    [Display(Name = "Nation_CityLookupAdditionalEntityMask")]
    Nation = 1,

    /// <summary>
    /// ~None is ~0, that is -1 with every bit set, so All covers Nation and any flag added later.
    /// </summary>
    All = ~None
}
