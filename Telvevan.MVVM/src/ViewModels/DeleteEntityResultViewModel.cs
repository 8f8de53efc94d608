namespace Telvevan.MVVM.ViewModels;

/// <summary>Risultato di una cancellazione di un'entità</summary>
public class DeleteEntityResultViewModel
{
    #region Properties

    /// <summary>
    /// Recupera o imposta se le informazioni sono state cancellate
    /// </summary>
    public bool IsEntityDeleted { get; set; }

    /// <summary>
    /// Recupera o imposta le informazioni che bloccano la cancellazione
    /// </summary>
    public string[] EntityReferences { get; set; } = [];

    #endregion
}
