
/*
 * Carries only a document id for the incomplete fiscal print case.
 */
namespace ZalsaTro.Shared.ViewModels
{
    public class DocumentFiscalPrintIncompleteParams
    {
        public long DocumentId { get; set; }
    }
}
