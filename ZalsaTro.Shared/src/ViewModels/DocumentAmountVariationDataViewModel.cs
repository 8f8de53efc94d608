/*
 * Document-level amount variation: the library base record typed with DocumentAmountVariationType.
 */
using Telvevan.MVVM.Enums;

namespace ZalsaTro.Shared.ViewModels;

public record DocumentAmountVariationDataViewModel : Telvevan.MVVM.ViewModels.AmountVariationBaseViewModel<DocumentAmountVariationType>;
