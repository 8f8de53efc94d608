/*
 * Carries one sales document for a fiscal printer: header data, optional customer registry,
 * totals, and arrays of lines, VAT summaries, document-level variations and payments. The arrays
 * default to empty, so a document with nothing set can still be enumerated without null checks.
 */
using Telvevan.Common.Enums;
using Telvevan.MVVM.Enums;

namespace Telvevan.Device.FiscalPrinter;

public class FiscalPrinterDocument
{
    public SignType Sign { get; set; }

    /// <summary>
    /// Payment, Delivery, Null
    /// </summary>
    public DocumentCycleType CycleType { get; set; }

    public DateOnly Date { get; set; }
    public DateTime CreationDateTime { get; set; }

    /// <summary>
    /// Order number
    /// Max length 29
    /// </summary>
    public string? Number { get; set; }
    /// <summary>
    /// Null means no voidance time is recorded.
    /// </summary>
    public DateTime? VoidanceDateTime { get; set; }

    public AmountType AmountType { get; set; }

    /// <summary>
    /// Null when the document carries no registry data.
    /// </summary>
    public FiscalPrinterRegistry? Registry { get; set; }

    /// <summary>
    /// Invoice, Delivery, Sale, ...
    /// </summary>
    public string? DocumentType { get; set; }

    public string? Workstation { get; set; }

    public string? Note { get; set; }

    public decimal NetTotalAmount { get; set; }
    public decimal VatTotalAmount { get; set; }
    public decimal GrossTotalAmount { get; set; }
    public decimal ToPayTotalAmount { get; set; }

    public FiscalPrinterDocumentDetail[] Details { get; set; } = [];

    public FiscalPrinterDocumentVat[] Vats { get; set; } = [];

    public FiscalPrinterDocumentAmountVariation[] Variations { get; set; } = [];

    public FiscalPrinterDocumentPaymentMode[] PaymentModes { get; set; } = [];
}
