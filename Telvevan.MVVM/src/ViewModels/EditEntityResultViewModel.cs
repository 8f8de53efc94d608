namespace Telvevan.MVVM.ViewModels;

/// <summary>Risultato di una modifica di un'entità</summary>
public class EditEntityResultViewModel<TIdentifier>
{
    #region Properties

    /// <summary>
    /// Recupera o imposta l'identificativo dell'entità modificata
    /// </summary>
    public TIdentifier? EntityId { get; set; }

    /// <summary>
    /// Recupera o imposta l'identificativo di coerenza dell'entità modificata
    /// </summary>
    public Guid ConcurrencyStamp { get; set; }

    #endregion
}
