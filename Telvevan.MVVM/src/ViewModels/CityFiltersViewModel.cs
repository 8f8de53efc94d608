using Telvevan.MVVM.Filters;

namespace Telvevan.MVVM.ViewModels;

/// <summary>Filtri di ricerca applicabili per le città</summary>
public class CityFiltersViewModel : ICloneableFilters<CityFiltersViewModel>, IFuzzySearchFilter
{
    #region Properties

    /// <inheritdoc />
    public string? SearchText { get; set; }

    #endregion

    #region Methods

    /// <inheritdoc />
    public CityFiltersViewModel Clone() => new()
    {
        SearchText = this.SearchText
    };

    #endregion
}
