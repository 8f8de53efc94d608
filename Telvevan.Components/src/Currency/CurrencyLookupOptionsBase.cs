/*
 * Base class for currency lookup options in which a currency can only be picked from the lookup.
 */
using Telvevan.Components.Inputs;
using Telvevan.MVVM.ViewModels;

namespace Telvevan.Components.Currency
{
    public abstract class CurrencyLookupOptionsBase : HexeLookupOptions<CurrencyLookupItemViewModel, CurrencyFiltersViewModel>
    {
        [Obsolete($"Use {nameof(IHexeLookupOptionsFactory)}.Create() method instead.")]
        public CurrencyLookupOptionsBase()
        {
            // Both route overrides below return null, which matches this flag: this base offers no
            // create or edit navigation.
            DisableEditCreateEntity = true;
        }

        public override string GetCreateEntityRoute(string[] args) => null;
        public override string GetEditEntityRoute(CurrencyLookupItemViewModel item) => null;
    }
}
