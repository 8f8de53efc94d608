/*
 * One VAT summary row: VAT code, taxable and VAT totals, collectability type, rounding amount and
 * note.
 */
using Telvevan.MVVM.Enums;

namespace ZalsaTro.Shared.ViewModels;

public class DocumentVatDataViewModel
{
    public VatCodeDataViewModel VatCode { get; set; }
    public decimal TaxableTotalAmount { get; set; }
    public decimal VatTotalAmount { get; set; }
    public VatCollectabilityType VatCollectability { get; set; }
    public decimal Rounding { get; set; }
    public string Note { get; set; }
}
