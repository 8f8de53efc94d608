/*
 * Shared address fields; only Address is non-nullable, while city, postal code and province code
 * may be null.
 */
namespace Telvevan.MVVM.Abstractions;

public interface IAddress
{
    string Address { get; set; }

    string? CityName { get; set; }

    string? PostalCode { get; set; }

    string? ProvinceISOCode { get; set; }
}
