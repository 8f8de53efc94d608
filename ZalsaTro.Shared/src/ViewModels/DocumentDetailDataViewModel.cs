/*
 * Holds one document line: description, quantity, unit, prices and totals, VAT code, flags, note
 * and line-level variations.
 */
namespace ZalsaTro.Shared.ViewModels;

public class DocumentDetailDataViewModel
{
    public string Description { get; set; }
    /// <summary>
    /// Quantity, prices and totals are nullable, so a line can leave any of them unset.
    /// </summary>
    public decimal? Quantity { get; set; }
    public UnitMeasureDataViewModel UnitMeasure { get; set; }
    public decimal? NetUnitPrice { get; set; }
    public decimal? GrossUnitPrice { get; set; }
    public decimal? NetTotalAmount { get; set; }
    public VatCodeDataViewModel VatCode { get; set; }
    public decimal? VatTotalAmount { get; set; }
    public decimal? GrossTotalAmount { get; set; }
    public bool IsNonTaxable { get; set; }
    public bool IsLinkedToOutstanding { get; set; }
    public string Note { get; set; }
    /// <summary>
    /// Starts empty, not null.
    /// </summary>
    public DocumentDetailAmountVariationDataViewModel[] Variations { get; set; } = Array.Empty<DocumentDetailAmountVariationDataViewModel>();
}
