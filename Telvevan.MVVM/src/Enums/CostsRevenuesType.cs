/*
 * Splits entries into costs (1) and revenues (2); the default 0 matches neither.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum CostsRevenuesType
{
    [Display(Name = "Costs_CostsRevenuesType")]
    Costs = 1,

    [Display(Name = "Revenues_CostsRevenuesType")]
    Revenues = 2
}
