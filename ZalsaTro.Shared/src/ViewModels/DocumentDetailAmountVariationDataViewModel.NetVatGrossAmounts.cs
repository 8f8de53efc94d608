/*
 * A described adjustment on a document line with its net, VAT and gross amounts, all four of which
 * initializers must set.
 */
using ZalsaTro.Business.DTO.Common;

namespace ZalsaTro.Shared.ViewModels;

public class DocumentDetailAmountVariationDataViewModel : ViewModel {
    public required string Description { get; set; }
    public required decimal NetAmount { get; set; }
    public required decimal VatAmount { get; set; }
    public required decimal GrossAmount { get; set; }
}
