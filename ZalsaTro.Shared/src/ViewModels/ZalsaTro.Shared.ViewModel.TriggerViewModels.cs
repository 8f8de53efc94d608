/*
 * Carries the parameters for beginning and completing a document's fiscal print, each keyed by a
 * long ExternalId. Both classes are registered in ZalsaTroSharedViewModelJsonSerializerContext.
 */
using System.Text.Json.Serialization;
using Telvevan.MVVM.ViewModels;

namespace ZalsaTro.Shared.ViewModels;

public partial class DocumentFiscalPrintBeginParamsViewModel : BaseViewModel
{
    public long ExternalId { get; set; }
    public string? FiscalPrinterProductUuid { get; set; }
    public int LineLength { get; set; }
}

public partial class DocumentFiscalPrintCompleteParamsViewModel : BaseViewModel
{
    public long ExternalId { get; set; }
    public string? DocumentFiscalPrintUuid { get; set; }
    public int PrintCodeResult { get; set; }
    public string? PrintResult { get; set; }
}
