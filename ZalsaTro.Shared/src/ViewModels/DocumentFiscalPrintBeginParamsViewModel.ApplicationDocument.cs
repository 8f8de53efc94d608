/*
 * Pairs an application id with document data to begin fiscal printing.
 */
using Telvevan.Device.DTO;

namespace ZalsaTro.Shared.ViewModels;

public class DocumentFiscalPrintBeginParamsViewModel
{
    public new long ApplicationId { get; set; }
    public DocumentDataViewModel Data { get; set; }

}
