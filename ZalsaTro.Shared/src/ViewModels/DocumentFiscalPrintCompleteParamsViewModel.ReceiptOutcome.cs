/*
 * Reports how a fiscal print finished: an optional success flag and error message, the non-taxable
 * flag and the receipt's fiscal number, if any.
 */
using ZalsaTro.Business.DTO.Common;
using System.Text.Json.Serialization;

namespace ZalsaTro.Shared.ViewModels;

public class DocumentFiscalPrintCompleteParamsViewModel : ViewModel {
    public bool? Success { get; set; }
    public string? ErrorMessage { get; set; }
    public bool IsNonTaxable { get; set; }
    public uint? ReceiptFiscalNumber { get; set; }
}
