/*
 * Ways of computing an item's rate plan amount, numbered 1 to 7 with no member at the default 0.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum ItemRatePlanComputeType
{
    [Display(Name = "Night_ItemRatePlanComputeType")]
    Night = 1,

    [Display(Name = "Occupant_ItemRatePlanComputeType")]
    Occupant = 2,

    [Display(Name = "OccupantAndNight_ItemRatePlanComputeType")]
    OccupantAndNight = 3,

    [Display(Name = "Quantity_ItemRatePlanComputeType")]
    Quantity = 4,

    [Display(Name = "QuantityAndNight_ItemRatePlanComputeType")]
    QuantityAndNight = 5,

    /// <summary>
    /// Without [Flags] these values are not bit combinations: Resource is 6, which bitwise equals
    /// Occupant | Quantity (2 | 4), so Resource.HasFlag(Occupant) is true; compare members by
    /// equality instead.
    /// </summary>
    [Display(Name = "Resource_ItemRatePlanComputeType")]
    Resource = 6,

    [Display(Name = "ResourceAndNight_ItemRatePlanComputeType")]
    ResourceAndNight = 7,
}
