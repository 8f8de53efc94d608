/*
 * Wraps value-reading report print parameters with an application id, for beginning that print.
 */
using Telvevan.Device.DTO;

namespace ZalsaTro.Shared.ViewModels
{
    public class DocumentReportValueReadingPrintBeginParamsViewModel
    {
        public new long ApplicationId { get; set; }
        public DocumentReportValueReadingPrintParams Data { get; set; }
    }
}
