/*
 * VAT summary row: code, description, VatValue, taxable base, tax total and rounding; only the
 * code and description may be null.
 */
namespace Telvevan.Device.FiscalPrinter;

public class FiscalPrinterDocumentVat
{
    public int? VatCodeId { get; set; }
    public string? VatDescription { get; set; }
    public decimal VatValue { get; set; }
    public decimal TaxableTotalAmount { get; set; }
    public decimal VatTotalAmount { get; set; }
    public decimal Rounding { get; set; }
}
