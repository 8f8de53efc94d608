using Telvevan.MVVM.Enums;
using Telvevan.MVVM.Models;

namespace Telvevan.Device.FiscalPrinter;

/// <summary>
/// Amount variation applied to a single detail line.
/// </summary>
public class FiscalPrinterDocumentDetailAmountVariation : AmountVariationBase<DocumentDetailAmountVariationType>
{
    /// <summary>
    /// If the sum of the detail quantity is 0, this property
    /// must be used to split the VarValue
    /// </summary>
    public bool IsSplitByQuantity { get; set; }
}
