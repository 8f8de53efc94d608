/*
 * Party data attached to a document through its Registry property: business or personal names, VAT
 * number, fiscal code, legal status and addresses, which default to an empty list.
 */
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Enums;

namespace Telvevan.Device.FiscalPrinter;

public class FiscalPrinterRegistry
{
    public string? BusinessName { get; set; }

    public string? FirstName { get; set; }

    public string? LastName { get; set; }

    public string? VatNumber { get; set; }

    public string? FiscalCode { get; set; }

    public LegalStatusType LegalStatus { get; set; }

    public List<FiscalPrinterRegistryAddress> Addresses { get; set; } = [];
}
