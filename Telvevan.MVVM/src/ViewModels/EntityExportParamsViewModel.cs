using Telvevan.MVVM.Enums;

namespace Telvevan.MVVM.ViewModels;

/// <summary>Informazioni sugli parametri per l'export delle entità</summary>
public class EntityExportParamsViewModel
{
    #region Properties

    /// <summary>Recupera o imposta il tipo di entità da esportare</summary>
    public required int EntityType { get; set; }

    /// <summary>Recupera o imposta il il formato di dati da generare</summary>
    public required EntityExportFormat Format { get; set; }

    /// <summary>Recupera o imposta gli identificativi delle colonne da produrre nella stampa</summary>
    public required int[] ColumnIds { get; set; }

    /// <summary>Recupera o imposta i filtri da utilizzare per stabilire le entità da esportare</summary>
    public object? Filters { get; set; }

    /// <summary>Recupera o imposta gli ordinamenti da usare per ordinare i dati</summary>
    public OrderByViewModel[]? OrderBy { get; set; }

    /// <summary>Recupera o imposta i criteri di raggruppamento da usare per raggruppare i dati</summary>
    public int[]? GroupBy { get; set; }

    #endregion
}
