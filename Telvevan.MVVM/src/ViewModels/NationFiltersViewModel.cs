using Telvevan.MVVM.Filters;

namespace Telvevan.MVVM.ViewModels;

/// <summary>Filtri di ricerca applicabili per le nazioni</summary>
public class NationFiltersViewModel : ICloneableFilters<NationFiltersViewModel>, IFuzzySearchFilter
{
    #region Properties

    /// <inheritdoc />
    public string? SearchText { get; set; }

    #endregion

    #region Methods

    /// <inheritdoc />
    public NationFiltersViewModel Clone() => new()
    {
        SearchText = this.SearchText
    };

    #endregion
}
