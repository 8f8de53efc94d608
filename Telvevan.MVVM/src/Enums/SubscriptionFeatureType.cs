/*
 * Subscription features as bit flags, one power of two each, so a set of features is their sum:
 * FiscalDocument | Analysis | Hotel is 1 + 4 + 16 = 21.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

[Flags]
public enum SubscriptionFeatureType
{
    /// <summary>
    /// No member is 0, so an empty set shows as the number 0; all five features together give 31.
    /// </summary>
    [Display(Name = "FiscalDocument_SubscriptionFeatureType")]
    FiscalDocument = 1,

    [Display(Name = "SimultaneousSessions_SubscriptionFeatureType")]
    SimultaneousSessions = 2,

    [Display(Name = "Analysis_SubscriptionFeatureType")]
    Analysis = 4,

    [Display(Name = "PrimeEntry_SubscriptionFeatureType")]
    PrimeEntry = 8,

    [Display(Name = "Hotel_SubscriptionFeatureType")]
    Hotel = 16,
}
