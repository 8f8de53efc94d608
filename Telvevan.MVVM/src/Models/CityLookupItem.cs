/*
 * Carries a city's identity, administrative names, postal code and coordinates for lookups, with
 * its nation as an optional nested lookup item.
 */
using Telvevan.MVVM.Abstractions;

namespace Telvevan.MVVM.Models
{
    /// <summary>
    /// City data used to fill lookups, with its nation.
    /// </summary>
    public class CityLookupItem : ICity<NationLookupItem>
    {
        public int CityId { get; set; }
        public string Name { get; set; }
        public NationLookupItem? Nation { get; set; }
        public string? RegionName { get; set; }
        public string? ProvinceName { get; set; }
        public string? ProvinceISOCode { get; set; }
        public string? PostalCode { get; set; }
        /// <summary>
        /// Latitude and Longitude are not nullable, so an unset position reads as 0.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string? ISTATCadastralCode { get; set; }
    }
}
