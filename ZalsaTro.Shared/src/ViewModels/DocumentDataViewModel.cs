/*
 * Gathers one document as a plain data graph: identity, sign and cycle type, dates, number, sender
 * and receiver registries, document type, totals, currency and exchange rate, transport, building
 * and workstation. It also holds child collections for lines, VAT rows, variations, payment modes,
 * attachments, additional amounts and fiscal prints. Every child array starts empty, so a new
 * instance can be enumerated without null checks.
 */
using Telvevan.Common.Enums;
using Telvevan.MVVM.Enums;

namespace ZalsaTro.Shared.ViewModels;

public class DocumentDataViewModel
{
    public long DocumentId { get; set; }
    public SignType Sign { get; set; }
    public DocumentCycleType CycleType { get; set; }
    /// <summary>
    /// Date holds only a calendar date, while CreationDateTime also carries the time of day.
    /// </summary>
    public DateOnly Date { get; set; }
    public DateTime CreationDateTime { get; set; }
    public string Number { get; set; }
    /// <summary>
    /// Nullable, so it can be left without a value.
    /// </summary>
    public DateTime? VoidanceDateTime { get; set; }
    public AmountType AmountType { get; set; }
    public RegistryDataViewModel SenderRegistry { get; set; }
    public RegistryDataViewModel ReceiverRegistry { get; set; }
    public DocumentTypeDataViewModel DocumentType { get; set; }
    public string Note { get; set; }
    public decimal NetTotalAmount { get; set; }
    public decimal VatTotalAmount { get; set; }
    public decimal GrossTotalAmount { get; set; }
    public decimal ToPayTotalAmount { get; set; }
    public string CurrencyId { get; set; }
    public decimal CurrencyExchangeRate { get; set; }
    public DocumentTransportDataDataViewModel TransportData { get; set; }
    public BuildingDataViewModel Building { get; set; }
    public WorkstationDataViewModel Workstation { get; set; }
    /// <summary>
    /// Only the initial values of these collections are empty, so a setter can still replace any of
    /// them with null.
    /// </summary>
    public DocumentDetailDataViewModel[] Details { get; set; } = Array.Empty<DocumentDetailDataViewModel>();
    public DocumentVatDataViewModel[] Vats { get; set; } = Array.Empty<DocumentVatDataViewModel>();
    public DocumentAmountVariationDataViewModel[] Variations { get; set; } = Array.Empty<DocumentAmountVariationDataViewModel>();
    public DocumentPaymentModeDataViewModel[] PaymentModes { get; set; } = Array.Empty<DocumentPaymentModeDataViewModel>();
    public AttachmentDataViewModel[] Attachments { get; set; } = Array.Empty<AttachmentDataViewModel>();
    public DocumentAdditionalAmountDataViewModel[] AdditionalAmounts { get; set; } = Array.Empty<DocumentAdditionalAmountDataViewModel>();
    public DocumentFiscalPrintDataViewModel[] FiscalPrints { get; set; } = Array.Empty<DocumentFiscalPrintDataViewModel>();
}
