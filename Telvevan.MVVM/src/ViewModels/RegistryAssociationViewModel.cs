namespace Telvevan.MVVM.ViewModels;

/// <summary>Informazioni di un'anagrafica associata</summary>
public class RegistryAssociationViewModel
{
    #region Properties

    /// <summary>Recupera o imposta l'identificativo dell'anagrafica</summary>
    public long RegistryId { get; set; }

    /// <summary>Recupera o imposta il nominativo dell'anagrafica</summary>
    public string? Nominative { get; set; }

    /// <summary>Recupera o imposta l'identificativo del tipo di anagrafica</summary>
    public int? RegistryTypeId { get; set; }

    #endregion
}
