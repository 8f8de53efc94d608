/*
 * A unit of measure identified by a fiscal id, with a required short description.
 */
using ZalsaTro.Business.DTO.Common;

namespace ZalsaTro.Shared.ViewModels;

public class UnitMeasureDataViewModel : ViewModel {
    public required uint FiscalId { get; set; }
    public required string ShortDescription { get; set; }
}
