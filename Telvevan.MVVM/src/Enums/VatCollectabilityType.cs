/*
 * VAT collectability modes numbered 0 to 2, with Immediate as the default value.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum VatCollectabilityType
{
    /// <summary>
    /// With ResourceType set, DisplayAttribute.GetName reads the static property named by Name from
    /// VatCollectabilityBook instead of returning the key text.
    /// </summary>
    [Display(Name = "Immediate", ResourceType = typeof(VatCollectabilityBook))]
    Immediate = 0,

    [Display(Name = "Deferred", ResourceType = typeof(VatCollectabilityBook))]
    Deferred = 1,

    [Display(Name = "SplitPayment", ResourceType = typeof(VatCollectabilityBook))]
    SplitPayment = 2
}
