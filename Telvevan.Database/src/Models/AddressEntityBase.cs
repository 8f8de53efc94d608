using Telvevan.MVVM.Abstractions;

namespace Telvevan.Database.Models;

/// <summary>
/// Address columns shared by entities; nation and city are ids of external registries.
/// </summary>
public abstract class AddressEntityBase : IAddress
{
    public int? NationExtId { get; set; }
    public int? CityExtId { get; set; }
    public string Address { get; set; } = string.Empty;
    public string? CityName { get; set; }
    public string? PostalCode { get; set; }
    public string? ProvinceISOCode { get; set; }
}
