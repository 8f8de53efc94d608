/*
 * One document line: description, quantity and prices, its VAT data and line-level variations.
 * Every amount is nullable, so an unset value stays distinct from zero.
 */
namespace Telvevan.Device.FiscalPrinter;

public class FiscalPrinterDocumentDetail
{
    public string? Description { get; set; }
    public decimal? Quantity { get; set; }
    public string? UnitMeasure { get; set; }

    public decimal? NetUnitPrice { get; set; }
    public decimal? GrossUnitPrice { get; set; }
    public decimal? NetTotalAmount { get; set; }

    public string? VatDescription { get; set; }
    public int? VatCodeId { get; set; }
    public decimal? VatValue { get; set; }
    public decimal? VatTotalAmount { get; set; }

    public decimal? GrossTotalAmount { get; set; }

    /// <summary>
    /// Empty array when the line has no variations.
    /// </summary>
    public FiscalPrinterDocumentDetailAmountVariation[] Variations { get; set; } = [];

    public bool IsLinkedToOutstanding { get; set; }
}
