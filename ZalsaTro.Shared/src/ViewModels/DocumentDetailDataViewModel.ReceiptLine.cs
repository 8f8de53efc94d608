/*
 * Describes one document line: description, quantity and unit measure, net and gross unit prices,
 * net, VAT and gross totals with a VAT code, amount variations, two flags and a note.
 */
namespace ZalsaTro.Shared.ViewModels;

public class DocumentDetailDataViewModel : ViewModel {
    public string? Description { get; set; }
    public decimal? Quantity { get; set; }
    public UnitMeasureDataViewModel? UnitMeasure { get; set; } 
    public decimal? NetUnitPrice { get; set; }
    public decimal? GrossUnitPrice { get; set; }
    public decimal? NetTotalAmount { get; set; }
    public VatCodeDataViewModel? VatCode { get; set; }
    public decimal? VatTotalAmount { get; set; }
    public decimal? GrossTotalAmount { get; set; }
    /// <summary>
    /// Defaults to an empty array, so a line without variations needs no assignment.
    /// </summary>
    public DocumentDetailAmountVariationDataViewModel[] Variations { get; set; } = [];
    public bool IsNonTaxable { get; set; }
    public bool IsLinkedToOutstanding { get; set; }
    public string? Note { get; set; }
}
