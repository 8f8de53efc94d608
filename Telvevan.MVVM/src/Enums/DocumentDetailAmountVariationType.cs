/*
 * Kinds of amount variation on a document detail, including a document total variation split over
 * details; IncreaseOrDecrease is 0 and the default.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum DocumentDetailAmountVariationType
{
    [Display(Name = "IncreaseOrDecrease_DocumentDetailAmountVariationType")]
    IncreaseOrDecrease = 0,

    [Display(Name = "Rounding_DocumentDetailAmountVariationType")]
    Rounding = 1,

    [Display(Name = "DocumentTotalAmountIncreaseOrDecreaseSplitOnDetails_DocumentDetailAmountVariationType")]
    DocumentTotalAmountIncreaseOrDecreaseSplitOnDetails = 2
}
