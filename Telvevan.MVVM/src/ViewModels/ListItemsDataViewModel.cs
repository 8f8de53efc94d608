namespace Telvevan.MVVM.ViewModels;

/// <summary>Dati di una lista paginata di elementi</summary>
public abstract class ListItemsDataViewModelBase<TItem>
{
    #region Properties

    /// <summary>Recupera o imposta il numero totale di elementi, anche oltre la pagina restituita</summary>
    public int TotalCount { get; set; }

    /// <summary>Recupera o imposta gli elementi della pagina</summary>
    public TItem[] Items { get; set; } = [];

    #endregion
}

/// <summary>Dati di una lista paginata di elementi, con i loro gruppi</summary>
public class ListItemsDataViewModel<TItem> : ListItemsDataViewModelBase<TItem>
{
    #region Properties

    /// <summary>Recupera o imposta i gruppi degli elementi, o null se non raggruppati</summary>
    public ItemGroupViewModel[]? Groups { get; set; }

    #endregion
}

/// <summary>Dati di una lista paginata di elementi, con i loro gruppi e i totali</summary>
public class ListItemsDataViewModel<TItem, TSummary> : ListItemsDataViewModelBase<TItem>
    where TSummary : class
{
    #region Properties

    /// <summary>Recupera o imposta i gruppi degli elementi, ognuno con i suoi totali, o null se non raggruppati</summary>
    public ItemGroupViewModel<TSummary>[]? Groups { get; set; }

    /// <summary>Recupera o imposta i totali dell'intera lista</summary>
    public TSummary? Summary { get; set; }

    #endregion
}
