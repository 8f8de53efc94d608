using Telvevan.Common.Enums;

namespace Telvevan.MVVM.Models
{
    /// <summary>
    /// A percentage or fixed amount variation with the net and gross amounts it applies to and
    /// the amounts computed from them; subclasses pick the variation enum through TVariationType.
    /// </summary>
    public abstract class AmountVariationBase<TVariationType> where TVariationType : struct, Enum
    {
        public TVariationType Type { get; set; }
        public SignType Sign { get; set; }
        public AmountValueType ValueType { get; set; }
        public string? Description { get; set; }
        public decimal Percentage { get; set; }
        public decimal Amount { get; set; }
        public decimal NetAmountRef { get; set; }
        public decimal GrossAmountRef { get; set; }
        public decimal NetComputedAmount { get; set; }
        public decimal GrossComputedAmount { get; set; }
    }
}
