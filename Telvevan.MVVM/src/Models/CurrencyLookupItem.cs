namespace Telvevan.MVVM.Models
{
    /// <summary>
    /// Currency data used to fill lookups; Precision is the rounding step, such as 0.01.
    /// </summary>
    public class CurrencyLookupItem
    {
        public string CurrencyId { get; set; }
        public string Name { get; set; }
        public decimal Precision { get; set; }
        public string Symbol { get; set; }
    }
}
