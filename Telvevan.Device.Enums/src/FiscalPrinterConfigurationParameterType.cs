/*
 * Names the fiscal printer settings: a registration number, then VAT and payment mode mapping
 * lists, each followed by the key and value parameters of one entry.
 */
namespace Telvevan.Device.Enums
{
    /// <summary>
    /// Fiscal printer configuration parameter type
    /// </summary>
    public enum FiscalPrinterConfigurationParameterType
    {
        RegistrationNumber = 0,
        VatMappings = 1,
        VatMappingVatCode = 2,
        VatMappingValue = 3,
        PaymentModeMappings = 4,
        PaymentModeMappingPaymentMode = 5,
        PaymentModeMappingValue = 6
    }
}
