/*
 * A VAT code identified by a fiscal id; its short description must be set but may be null.
 */
using ZalsaTro.Business.DTO.Common;

namespace ZalsaTro.Shared.ViewModels;

public class VatCodeDataViewModel : ViewModel {
    public required uint FiscalId { get; set; }
    public required string? ShortDescription { get; set; }
}
