namespace Telvevan.Device.FiscalPrinter;

/// <summary>
/// Both mappings start empty and never null. A device looks up VAT codes and payment mode ids here,
/// so any id used on a document needs an entry.
/// </summary>
public class FiscalPrinterDeviceConfiguration : IDeviceConfiguration
{
    /// <summary>
    /// Mapping between Vat code (int) and Vat description (string).
    /// The codes are used to identify the Vat percentage.
    /// For example, for VAT at 22%, if the code is 1, the mapping 
    /// for VAT code 1 must be included in the dictionary. 
    /// </summary>
    public Dictionary<int, string> VatCodeMappings { get; internal set; } = [];

    /// <summary>
    /// Mapping between payment mode Id (int) and payment mode description (string).
    /// The ids are used to identify the payment mode.
    /// For example, for payment mode 1 (cash), if the id is 1, the mapping 
    /// for payment mode id 1 must be included in the dictionary. 
    /// </summary>
    public Dictionary<int, string> PaymentModeMappings { get; internal set; } = [];
}
