namespace Telvevan.MVVM.ViewModels;

/// <summary>Risultato di un recupero di un'entità</summary>
public class GetEntityResultViewModel<TEntity>
    where TEntity : class
{
    #region Properties

    /// <summary>
    /// Recupera o imposta l'entità recuperata
    /// </summary>
    public TEntity? Entity { get; set; }

    #endregion
}
