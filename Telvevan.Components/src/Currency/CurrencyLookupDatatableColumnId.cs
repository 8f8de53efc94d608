/*
 * Ids start at 1, so a default of 0 matches neither Code nor Name.
 */
namespace Telvevan.Components.Currency;

public enum CurrencyLookupDatatableColumnId
{
    Code = 1,
    Name,
}
