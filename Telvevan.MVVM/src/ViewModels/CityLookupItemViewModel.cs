/*
 * Holds a city lookup entry with its geographic and administrative details and an optional nation.
 * GetDescription starts from the name and appends each non-empty part, separated by ", ", in a
 * fixed order: postal code, province code, region, then the nation's ISO code.
 */
using Telvevan.MVVM.Abstractions;
using System.Text;

namespace Telvevan.MVVM.ViewModels;

/// <summary>Contiene informazioni di una città mondiale.</summary>
public class CityLookupItemViewModel : ILookupItem<int>, ICity<NationLookupItemViewModel>
{
    #region Properties

    /// <inheritdoc />
    public int? GroupId { get; set; }

    /// <inheritdoc />
    public int Id { get; set; }

    /// <inheritdoc />
    public string? Name { get; set; }

    /// <inheritdoc />
    public NationLookupItemViewModel? Nation { get; set; }

    /// <inheritdoc />
    public string? RegionName { get; set; }

    /// <inheritdoc />
    public string? ProvinceName { get; set; }

    /// <inheritdoc />
    public string? ProvinceISOCode { get; set; }

    /// <inheritdoc />
    public string? PostalCode { get; set; }

    /// <inheritdoc />
    public double Latitude { get; set; }

    /// <inheritdoc />
    public double Longitude { get; set; }

    /// <inheritdoc />
    public string? ISTATCadastralCode { get; set; }

    #endregion

    #region Methods

    /// <inheritdoc />
    public string GetDescription()
    {
        // A null Name starts the builder empty.
        var strTemp = new StringBuilder(Name);

        if (!string.IsNullOrEmpty(PostalCode))
        {
            strTemp.Append(", ").Append(PostalCode);
        }
        
        if (!string.IsNullOrEmpty(ProvinceISOCode))
        {
            strTemp.Append(", ").Append(ProvinceISOCode);
        }
        
        if (!string.IsNullOrEmpty(RegionName))
        {
            strTemp.Append(", ").Append(RegionName);
        }
        
        // Adds the nation's ISO code rather than its name. For example, "Milano", "20100", "MI",
        // "Lombardia" and a nation with code "IT" give "Milano, 20100, MI, Lombardia, IT".
        if (Nation != null)
        {
            strTemp.Append(", ").Append(Nation.ISOCode);
        }

        return strTemp.ToString();
    }

    #endregion
}
