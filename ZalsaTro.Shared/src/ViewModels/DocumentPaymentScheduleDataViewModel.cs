/*
 * One scheduled payment: amount, deadline date and note.
 */
namespace ZalsaTro.Shared.ViewModels;

public class DocumentPaymentScheduleDataViewModel
{
    public decimal Amount { get; set; }
    public DateOnly Deadline { get; set; }
    public string Note { get; set; }
}
