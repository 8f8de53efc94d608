
/*
 * Returns a fiscal receipt's UUID string with its integer receipt number.
 */
namespace ZalsaTro.Shared.ViewModels
{
    public class DocumentFiscalPrintResult
    {
        public string ReceiptUUID { get; set; }
        public int FiscalReceiptNumber { get; set; }
    }
}
