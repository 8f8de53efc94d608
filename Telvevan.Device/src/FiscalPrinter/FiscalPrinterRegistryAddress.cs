/*
 * One address of a registry entry, implementing IAddress: type, address line, postal code, city,
 * and province and nation ISO codes, each optional except Type.
 */
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Enums;

namespace Telvevan.Device.FiscalPrinter;

public class FiscalPrinterRegistryAddress : IAddress
{
    public AddressType Type { get; set; }

    public string? Address { get; set; }

    public string? PostalCode { get; set; }

    public string? CityName { get; set; }

    public string? ProvinceISOCode { get; set; }

    public string? NationISOCode { get; set; }
}
