/*
 * Describes a fiscal receipt document: publisher fiscal id, optional printer denomination and
 * number, tax code, non-taxable flag, receipt fiscal number and detail lines.
 */
using ZalsaTro.Business.DTO.Common;
using System.Text.Json.Serialization;

namespace ZalsaTro.Shared.ViewModels;

public class DocumentDataViewModel : ViewModel {
    public uint PublisherFiscalId { get; set; }
    public ushort? PrinterDenomination { get; set; }
    public ushort? PrinterNumber { get; set; }
    public string? TaxCode { get; set; }
    public bool IsNonTaxable { get; set; }
    public uint? ReceiptFiscalNumber { get; set; }
    /// <summary>
    /// Defaults to an empty array rather than null when not assigned.
    /// </summary>
    public DocumentDetailDataViewModel[] DetailsItems { get; set; } = [];
}
