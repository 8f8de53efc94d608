using Telvevan.MVVM.Filters;

namespace Telvevan.MVVM.ViewModels;

/// <summary>Filtri di ricerca applicabili per le valute</summary>
public class CurrencyFiltersViewModel : ICloneableFilters<CurrencyFiltersViewModel>, IFuzzySearchFilter
{
    #region Properties

    /// <inheritdoc />
    public string? SearchText { get; set; }

    #endregion

    #region Methods

    /// <inheritdoc />
    public CurrencyFiltersViewModel Clone() => new()
    {
        SearchText = this.SearchText
    };

    #endregion
}
