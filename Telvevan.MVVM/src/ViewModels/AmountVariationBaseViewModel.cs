using Telvevan.Common.Enums;
using Telvevan.Common.Models;

namespace Telvevan.MVVM.ViewModels;

/// <summary>Informazioni generali per la gestione delle variazioni di importo</summary>
public abstract record AmountVariationBaseViewModel<TVariationType> : IIdentificable<long>
    where TVariationType : struct, Enum
{
    #region Properties

    /// <summary>Recupera o imposta il suo identificativo univoco.</summary>
    public long Id { get; set; }

    /// <summary>Recupera o imposta il suo tipo di variazione</summary>
    public TVariationType Type { get; set; }

    /// <summary>Recupera o imposta il tipo di segno da applicare all'importo</summary>
    public SignType Sign { get; set; }

    /// <summary>Recupera o imposta il modo in cui gestire l'importo</summary>
    public AmountValueType ValueType { get; set; }

    /// <summary>Recupera o imposta la descrizione della variazione</summary>
    public string? Description { get; set; }

    /// <summary>Recupera o imposta la percentuale della variazione</summary>
    public decimal Percentage { get; set; }

    /// <summary>Recupera o imposta il valore dell'importo della variazione</summary>
    public decimal Amount { get; set; }

    /// <summary>Recupera o imposta l'importo imponibile su cui calcolare l'importo della variazione</summary>
    public decimal NetAmountRef { get; set; }

    /// <summary>Recupera o imposta l'importo lordo su cui calcolare l'importo della variazione</summary>
    public decimal GrossAmountRef { get; set; }

    /// <summary>Recupera o imposta l'importo netto calcolato dopo l'applicazione della variazione</summary>
    public decimal NetComputedAmount { get; set; }

    /// <summary>Recupera o imposta l'importo lordo calcolato dopo l'applicazione della variazione</summary>
    public decimal GrossComputedAmount { get; set; }
    
    #endregion
}
