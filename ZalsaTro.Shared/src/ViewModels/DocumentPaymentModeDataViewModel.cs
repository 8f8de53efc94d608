/*
 * Holds one payment mode applied to a document, with its amount, note, bank transfer details and
 * scheduled payments.
 */
namespace ZalsaTro.Shared.ViewModels;

public class DocumentPaymentModeDataViewModel
{
    public PaymentModeDataViewModel PaymentMode { get; set; }
    public decimal Amount { get; set; }
    public string Note { get; set; }
    public string IbanCode { get; set; }
    public string Bank { get; set; }
    public string BankTransferRecipient { get; set; }
    public string BicSwiftCode { get; set; }
    /// <summary>
    /// Starts as an empty array, not null.
    /// </summary>
    public DocumentPaymentScheduleDataViewModel[] Schedules { get; set; } = Array.Empty<DocumentPaymentScheduleDataViewModel>();
}
