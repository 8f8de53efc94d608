using Telvevan.MVVM.Filters;
using Telvevan.Common.Serialization.QueryString;

namespace Telvevan.MVVM.ViewModels;

/// <summary>Informazioni di un filtro per la visualizzazione paginata di dati</summary>
[QueryStringContract]
public class DisplayParamsViewModel<TFilters>
    where TFilters : IFilters
{
    #region Properties

    /// <summary>Recupera o imposta i filtri da utilizzare per la visualizzazione paginata</summary>
    [QueryStringMember(Name = "fil")]
    public TFilters? Filters { get; set; }

    /// <summary>Recupera o imposta gli ordinamenti da usare per la visualizzazione paginata</summary>
    [QueryStringMember(Name = "ord")]
    public OrderByViewModel[]? OrderBy { get; set; }

    /// <summary>Recupera o imposta i criteri di raggruppamento per la visualizzazione paginata</summary>
    [QueryStringMember(Name = "grp")]
    public int[]? GroupBy { get; set; }

    #endregion
}
