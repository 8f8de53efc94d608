/*
 * Fluent setters that replace the VAT code and payment mode dictionaries of a fiscal printer
 * configuration and return the same instance for chaining. The dictionary passed in is stored by
 * reference, so later changes the caller makes to it show through in the configuration.
 */
namespace Telvevan.Device.FiscalPrinter;

public static class FiscalPrinterDeviceConfigurationExtensions
{
    public static TConfiguration WithVatCodesMapping<TConfiguration>(
        this TConfiguration configuration,
        Dictionary<int, string> vatCodeMappings
    )
        where TConfiguration : FiscalPrinterDeviceConfiguration
    {
        configuration.VatCodeMappings = vatCodeMappings;
        return configuration;
    }

    public static TConfiguration WithPaymentModesMapping<TConfiguration>(
        this TConfiguration configuration,
        Dictionary<int, string> paymentModeMappings
    )
        where TConfiguration : FiscalPrinterDeviceConfiguration
    {
        configuration.PaymentModeMappings = paymentModeMappings;

        return configuration;
    }
}
