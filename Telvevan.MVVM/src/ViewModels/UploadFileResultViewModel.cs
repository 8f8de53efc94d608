namespace Telvevan.MVVM.ViewModels;

/// <summary>Risultato del caricamento di un file</summary>
public class UploadFileResultViewModel
{
    #region Properties

    /// <summary>Recupera o imposta l'identificativo dell'entità del file salvato</summary>
    public long FileEntityId { get; set; }

    /// <summary>Recupera o imposta il percorso del file nello storage</summary>
    public string? StorageFilePath { get; set; }

    #endregion
}
