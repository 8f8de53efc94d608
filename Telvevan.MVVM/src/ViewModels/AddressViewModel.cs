/*
 * Holds an address as typed text fields plus optional Nation and City lookup items, and turns them
 * into checks and a single display line. HasAddressData is true when any one field or lookup is
 * set. IsAddressDataIncomplete requires a street, a postal code and a nation, and accepts either
 * the City lookup or a typed CityName. GetReadableAddress prefers each typed field and falls back
 * to the matching value on City.
 */
using Telvevan.MVVM.Abstractions;
using System.Text;

namespace Telvevan.MVVM.ViewModels;

/// <summary>Contiene informazioni di un indirizzo completo</summary>
public record AddressViewModel : IAddressViewModel
{
    #region Properties

    /// <inheritdoc />
    public string? Address { get; set; }

    /// <inheritdoc />
    public string? CityName { get; set; }

    /// <inheritdoc />
    public string? PostalCode { get; set; }

    /// <inheritdoc />
    public string? ProvinceISOCode { get; set; }

    /// <inheritdoc />
    public NationLookupItemViewModel? Nation { get; set; }

    /// <inheritdoc />
    public CityLookupItemViewModel? City { get; set; }

    #endregion

    #region Methods

    /// <summary>Determina se i campi con informazioni di questo indirizzo sono stati valorizzati</summary>
    public bool HasAddressData() => 
        (City != null) ||
        !string.IsNullOrEmpty(Address) ||
        !string.IsNullOrEmpty(CityName) ||
        !string.IsNullOrEmpty(PostalCode) ||
        !string.IsNullOrEmpty(ProvinceISOCode) ||
        (Nation != null);

    /// <summary>Determina se l'indirizzo sia incompleto (mancanza di informazioni)</summary>
    public bool IsAddressDataIncomplete() => 
        string.IsNullOrEmpty(Address) ||
        string.IsNullOrEmpty(PostalCode) ||
        (Nation == null) ||
        ((City == null) && (string.IsNullOrEmpty(CityName)));

    /// <summary>Ottiene una stringa con la descrizione dell'indirizzo in testo leggibile</summary>
    public string GetReadableAddress()
    {
        var strTemp = new StringBuilder();

        // A null Address appends nothing, and the space after it is removed by the final Trim.
        strTemp.Append(Address).Append(' ');
        
        // A typed CityName takes precedence, so City.Name is used only when CityName is null or
        // empty.
        if (string.IsNullOrEmpty(CityName))
        {
            if (City != null)
            {
                strTemp.Append(City.Name).Append(", ");
            }
        }
        else
        {
            strTemp.Append(CityName).Append(", ");
        }

        if (string.IsNullOrEmpty(ProvinceISOCode))
        {
            if (!string.IsNullOrEmpty(City?.ProvinceISOCode))
            {
                strTemp.Append(City.ProvinceISOCode).Append(' ');
            }
        }
        else
        {
            strTemp.Append(ProvinceISOCode).Append(' ');
        }

        // With no Nation set, the nation name is taken from City.Nation when the city carries one.
        if (Nation is null)
        {
            if (City?.Nation != null)
            {
                strTemp.Append(City.Nation.Name).Append(' ');
            }
        }
        else
        {
            strTemp.Append(Nation.Name).Append(' ');
        }

        if (string.IsNullOrEmpty(PostalCode))
        {
            if (!string.IsNullOrEmpty(City?.PostalCode))
            {
                strTemp.Append(City.PostalCode);
            }
        }
        else
        {
            strTemp.Append(PostalCode);
        }

        // Removes the commas and spaces left at either end when later parts are missing. For
        // example, Address "Via Roma 1" with CityName "Milano" and nothing else builds "Via Roma 1
        // Milano, ", which is trimmed to "Via Roma 1 Milano".
        return strTemp.ToString().Trim([',', ' ']);
    }

    #endregion
}
