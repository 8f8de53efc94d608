namespace Telvevan.MVVM.ViewModels;

/// <summary>Parametri comuni per la modifica di un'entità</summary>
public class EditEntityParamsViewModel<TEntity>
    where TEntity : class
{
    #region Properties

    /// <summary>
    /// Recupera o imposta l'entità di cui modificarne le informazioni
    /// </summary>
    public TEntity? Entity { get; set; }

    #endregion
}
