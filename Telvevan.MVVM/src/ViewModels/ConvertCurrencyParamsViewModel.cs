namespace Telvevan.MVVM.ViewModels;

/// <summary>Parametri per la conversione di un importo tra due valute</summary>
public class ConvertCurrencyParamsViewModel
{
    #region Properties

    /// <summary>Recupera o imposta il codice dell'ISO della valuta di base</summary>
    public string? BaseCurrencyId { get; set; }

    /// <summary>Recupera o imposta il codice dell'ISO della valuta di destinazione</summary>
    public string? TargetCurrencyId { get; set; }

    /// <summary>Recupera o imposta l'importo da convertire</summary>
    public decimal Amount { get; set; }

    /// <summary>Recupera o imposta la data di riferimento da usare per la conversione</summary>
    public DateTime? Date { get; set; }

    #endregion
}
