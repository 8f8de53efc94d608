namespace Telvevan.Common.Helpers;

/// <summary>
/// When the currencies match, OriginalCurrencyAmount is left null and only the company amount is
/// stored.
/// </summary>
public readonly struct CurrencyAmounts
{
    public decimal? OriginalCurrencyAmount { get; init; }
    public decimal CompanyCurrencyAmount { get; init; }
}

public readonly struct CurrencyAmountsNullable
{
    public decimal? OriginalCurrencyAmount { get; init; }
    public decimal? CompanyCurrencyAmount { get; init; }
}

public class CurrencyAmountsParams
{
    public string CompanyCurrencyId { get; }
    public string OriginalCurrencyId { get; }
    public bool IsDifferentCurrency { get; }
    public decimal ExchangeRate { get; }

    /// <summary>
    /// A rate of zero or below, or a null or empty currency id, throws, so an instance always holds
    /// a positive rate and both ids.
    /// </summary>
    public CurrencyAmountsParams(decimal currencyExchangeRate, string? companyCurrencyId, string? originalCurrencyId)
    {
        if (currencyExchangeRate <= 0)
        {
            throw new ArgumentException("Invalid currency exchange rate.");
        }

        if (string.IsNullOrEmpty(companyCurrencyId))
        {
            throw new ArgumentException("Company currency identifier not provided.");
        }

        if (string.IsNullOrEmpty(originalCurrencyId))
        {
            throw new ArgumentException("Original currency identifier not provided.");
        }

        ExchangeRate = currencyExchangeRate;
        CompanyCurrencyId = companyCurrencyId;
        OriginalCurrencyId = originalCurrencyId;
        // Ids are compared with ordinal, case-sensitive equality, so "EUR" and "eur" count as
        // different currencies.
        IsDifferentCurrency = companyCurrencyId != originalCurrencyId;
    }
}

public static class CurrencyAmountHelper
{
    private const int DEFAULT_DATABASE_ROUNDING_DECIMALS = 10;

    /// <summary>
    /// Method to retrieve an amount according to the original currency amount.
    /// </summary>
    public static decimal GetAmountForLoad(decimal amount, decimal? currencyAmount)
    {
        // A stored original-currency amount wins over the company amount; the company amount is
        // used only when the other is null.
        return currencyAmount ?? amount;
    }

    /// <summary>
    /// Method to retrieve an amount according to the original currency amount, without the obligation
    /// to provide a default for the amount (implied nullability).
    /// </summary>
    public static decimal? GetAmountForLoad(decimal? amount, decimal? currencyAmount)
    {
        return currencyAmount ?? amount;
    }

    /// <summary>
    /// Method to return the amounts to save in the database, knowing the amount in the original currency.
    /// </summary>
    /// <param name="amount">The original amount in the original currency.</param>
    public static CurrencyAmounts GetAmountsForSave(decimal amount, CurrencyAmountsParams currencyParams)
    {
        // The rate multiplies the original amount, so it is company units per original unit: 100
        // at rate 1.2 stores 120 in company currency.
        return !currencyParams.IsDifferentCurrency
            ? new CurrencyAmounts { OriginalCurrencyAmount = default, CompanyCurrencyAmount = RoundForDatabase(amount) }
            : new CurrencyAmounts { OriginalCurrencyAmount = RoundForDatabase(amount), CompanyCurrencyAmount = RoundForDatabase(amount * currencyParams.ExchangeRate) };
    }

    public static CurrencyAmountsNullable GetAmountsForSave(decimal? amount, CurrencyAmountsParams currencyParams)
    {
        if (amount is null)
        {
            // A null amount yields both fields null instead of zero.
            return default;
        }

        CurrencyAmounts amountsNotNullable = GetAmountsForSave(amount.Value, currencyParams);

        return new CurrencyAmountsNullable
        {
            OriginalCurrencyAmount = amountsNotNullable.OriginalCurrencyAmount,
            CompanyCurrencyAmount = amountsNotNullable.CompanyCurrencyAmount
        };
    }

    public static decimal RoundForDatabase(decimal value)
    {
        return NumberHelper.Round(value, DEFAULT_DATABASE_ROUNDING_DECIMALS, NumberRoundingType.Mathematic);
    }
}
