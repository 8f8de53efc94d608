/*
 * Reports a document's fiscal print outcome on a printer: success flag, optional time, print
 * number, error text.
 */
namespace ZalsaTro.Shared.ViewModels;

public class DocumentFiscalPrintCompleteParamsViewModel
{
    public long DocumentId { get; set; }
    public int FiscalPrinterDeviceId { get; set; }
    public bool IsSuccess { get; set; }
    public DateTime? PrintDateTime { get; set; }
    public string PrintNumber { get; set; }
    public string Error { get; set; }
}
