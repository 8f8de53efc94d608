using Telvevan.MVVM.Abstractions;

namespace Telvevan.MVVM.ViewModels;

/// <summary>Contiene informazioni di una valuta</summary>
public class CurrencyLookupItemViewModel : ILookupItem<string>
{
    #region Properties

    /// <inheritdoc />
    public int? GroupId { get; set; }

    /// <inheritdoc />
    public string? Id { get; set; }

    /// <inheritdoc />
    public string? Name { get; set; }

    /// <summary>
    /// Recupera o inposta la precisione dei decimali usato durante l'arrotondamento
    /// </summary>
    public decimal Precision { get; set; }

    /// <summary>
    /// Recupera o imposta il codice simbolo che indica la valuta
    /// </summary>
    public string? Symbol { get; set; }

    #endregion

    #region Methods

    /// <inheritdoc />
    public string GetDescription() => $"{Id} - {Name}";

    #endregion
}
