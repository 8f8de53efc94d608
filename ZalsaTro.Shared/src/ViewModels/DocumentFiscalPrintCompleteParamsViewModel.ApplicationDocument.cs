/*
 * Pairs an application id with document data for completing fiscal printing.
 */
using Telvevan.Device.DTO;

namespace ZalsaTro.Shared.ViewModels
{
    public class DocumentFiscalPrintCompleteParamsViewModel
    {
        public new long ApplicationId { get; set; }
        public DocumentDataViewModel Data { get; set; }

    }
}
