namespace Telvevan.MVVM.ViewModels;

/// <summary>Risultato di una conversione di un importo tra due valute</summary>
public class ConvertCurrencyResultViewModel
{
    #region Properties

    /// <summary>Recupera o imposta l'importo convertito</summary>
    public decimal ConvertedAmount { get; set; }

    /// <summary>Recupera o imposta l'importo convertito e arrotondato secondo la valuta di destinazione</summary>
    public decimal ConvertedRoundedAmount { get; set; }

    /// <summary>Recupera o imposta il tasso scambio della valuta</summary>
    public decimal ExchangeRate { get; set; }

    /// <summary>Recupera o imposta la data di timestamp del tasso di scambio</summary>
    public DateTime ExchangeRateTimestamp { get; set; }

    #endregion
}
