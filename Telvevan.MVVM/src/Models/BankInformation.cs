namespace Telvevan.MVVM.Models
{
    /// <summary>
    /// Bank details of an entity; every field is optional.
    /// </summary>
    public class BankInformation
    {
        public long? BankRegistryId { get; set; }
        public string? BankTransferRecipient { get; set; }
        public string? IbanCode { get; set; }
        public string? BicSwiftCode { get; set; }

        /// <summary>
        /// True when at least one field is set; empty strings count as unset.
        /// </summary>
        public bool HasValues() =>
            BankRegistryId.HasValue ||
            !string.IsNullOrEmpty(BankTransferRecipient) ||
            !string.IsNullOrEmpty(IbanCode) ||
            !string.IsNullOrEmpty(BicSwiftCode);
    }
}
