/*
 * Describes a city with a name, an optional nation of type TNation, region, province and postal
 * data, and non-nullable coordinates that are 0 when unset.
 */
namespace Telvevan.MVVM.Abstractions;

public interface ICity<TNation> where TNation : INation
{
    string Name { get; set; }

    TNation? Nation { get; set; }

    string? RegionName { get; set; }

    string? ProvinceName { get; set; }

    string? ProvinceISOCode { get; set; }

    string? PostalCode { get; set; }

    double Latitude { get; set; }

    double Longitude { get; set; }
}
