/*
 * One payment on a document: the payment mode id, its description and the amount paid.
 */
namespace Telvevan.Device.FiscalPrinter;

public class FiscalPrinterDocumentPaymentMode
{
    public int PaymentModeId { get; set; }

    public string? Description { get; set; }

    public decimal Amount { get; set; }
}
