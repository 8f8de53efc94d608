/*
 * An amount variation on a document detail: the generic base typed by
 * DocumentDetailAmountVariationType, plus a split-by-quantity flag.
 */
using Telvevan.Common.Enums;
using Telvevan.MVVM.Enums;
using Telvevan.MVVM.ViewModels;
using System.Text.Json.Serialization;

namespace ZalsaTro.Shared.ViewModels
{
    public class DocumentDetailAmountVariationDataViewModel : AmountVariationBaseViewModel<DocumentDetailAmountVariationType>
    {
        public bool IsSplitByQuantity { get; set; }
    }
}
