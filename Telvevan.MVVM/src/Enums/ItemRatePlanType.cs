/*
 * Whether a rate plan item is a component (0, the default) or an additional service (1).
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum ItemRatePlanType
{
    [Display(Name = "Component_ItemRatePlanType")]
    Component = 0,

    [Display(Name = "AdditionalService_ItemRatePlanType")]
    AdditionalService = 1,
}
