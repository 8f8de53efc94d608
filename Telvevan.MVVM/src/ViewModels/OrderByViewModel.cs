namespace Telvevan.MVVM.ViewModels;

/// <summary>Informazioni di un ordinamento per la visualizzazione paginata di dati</summary>
public class OrderByViewModel
{
    #region Properties

    /// <summary>Recupera o imposta l'identificativo della colonna da ordinare</summary>
    public int Id { get; set; }

    /// <summary>Recupera o imposta se l'ordinamento è decrescente</summary>
    public bool IsDesc { get; set; }

    #endregion
}
