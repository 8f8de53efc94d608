/*
 * Kinds of document-level amount variation, with Rounding as 0 and the default.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum DocumentAmountVariationType
{
    /// <summary>
    /// Rounding is 0 here but 1 in DocumentDetailAmountVariationType, so values cannot be cast
    /// between the two enums and keep their meaning.
    /// </summary>
    [Display(Name = "Rounding_DocumentAmountVariationType")]
    Rounding = 0,

    [Display(Name = "TotalAmountIncreaseOrDecrease_DocumentAmountVariationType")]
    TotalAmountIncreaseOrDecrease = 1,

    [Display(Name = "TotalAmountToPayIncreaseOrDecrease_DocumentAmountVariationType")]
    TotalAmountToPayIncreaseOrDecrease = 2
}
