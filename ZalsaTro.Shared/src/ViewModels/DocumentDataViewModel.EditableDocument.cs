/*
 * Carries one document's data for the client: id, editability, fiscal receipt number, gross and
 * net amounts, VAT group id, detail lines and amount variations.
 */
using Telvevan.Device.DTO;

namespace ZalsaTro.Shared.ViewModels
{
    public class DocumentDataViewModel
    {
        public long Id { get; set; }
        public bool IsEditable { get; set; }
        public int FiscalReceiptNumber { get; set; }
        /// <summary>
        /// Both lists start empty, not null, when the object is constructed.
        /// </summary>
        public List<DocumentDetailDataViewModel> Details { get; set; } =    [];
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
        public long VatGroupTypeId { get; set; }
        public List<DocumentDetailAmountVariationDataViewModel> AmountVariations { get; set; } = [];
    }
}
