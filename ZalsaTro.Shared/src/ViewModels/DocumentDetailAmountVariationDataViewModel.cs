/*
 * Detail-line amount variation: the library base record plus an IsSplitByQuantity flag.
 */
using Telvevan.MVVM.ViewModels;
using Telvevan.MVVM.Enums;

namespace ZalsaTro.Shared.ViewModels;

public record DocumentDetailAmountVariationDataViewModel : AmountVariationBaseViewModel<DocumentDetailAmountVariationType>
{
    public bool IsSplitByQuantity { get; set; }
}
