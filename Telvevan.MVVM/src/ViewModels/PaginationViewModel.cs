namespace Telvevan.MVVM.ViewModels;

/// <summary>Informazioni di paginazione per la visualizzazione paginata di dati</summary>
public class PaginationViewModel
{
    #region Properties

    /// <summary>Recupera o imposta la pagina da visualizzare</summary>
    public int Page { get; set; }

    /// <summary>Recupera o imposta il numero di elementi per pagina</summary>
    public int Limit { get; set; }

    /// <summary>Recupera o imposta gli elementi aggiuntivi da caricare oltre la pagina, o null</summary>
    public int? Overscan { get; set; }

    #endregion
}
