/*
 * Item categories with Generic as 0 and the default, followed by three meal kinds numbered 1 to 3.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum ItemType
{
    [Display(Name = "Generic_ItemType")]
    Generic = 0,

    [Display(Name = "Breakfast_ItemType")]
    Breakfast = 1,

    [Display(Name = "Lunch_ItemType")]
    Lunch = 2,

    [Display(Name = "Dinner_ItemType")]
    Dinner = 3,
}
