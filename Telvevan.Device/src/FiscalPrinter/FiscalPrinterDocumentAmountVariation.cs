using Telvevan.MVVM.Enums;
using Telvevan.MVVM.Models;

namespace Telvevan.Device.FiscalPrinter;

/// <summary>
/// Document-level amount variation typed by DocumentAmountVariationType, adding no members to its
/// base.
/// </summary>
public class FiscalPrinterDocumentAmountVariation : AmountVariationBase<DocumentAmountVariationType> { };
