/*
 * Request naming a document and the fiscal printer device for it.
 */
namespace ZalsaTro.Shared.ViewModels;

public class DocumentFiscalPrintBeginParamsViewModel
{
    public long DocumentId { get; set; }
    public int FiscalPrinterDeviceId { get; set; }
}
