using Telvevan.MVVM.Filters;

namespace Telvevan.MVVM.ViewModels;

/// <summary>Parametri per la richiesta di una lista paginata di dati</summary>
public class ListItemsParamsViewModel<TFilters, TIdentifier>
    where TFilters : IFilters
{
    #region Properties

    /// <summary>Recupera o imposta la paginazione da applicare, o null per nessuna</summary>
    public PaginationViewModel? Pagination { get; set; }

    /// <summary>Recupera o imposta i filtri, gli ordinamenti e i raggruppamenti da applicare</summary>
    public DisplayParamsViewModel<TFilters>? DisplayParams { get; set; }

    /// <summary>Recupera o imposta gli identificativi a cui limitare la lista</summary>
    public TIdentifier[]? EntityIds { get; set; }

    /// <summary>Recupera o imposta la maschera delle parti aggiuntive delle entità da caricare</summary>
    public int? AdditionalEntityMask { get; set; }

    #endregion
}
