/*
 * Fills blank address fields from a city when loading and clears fields that only repeat the
 * city's values when saving, so a saved address keeps just what differs from its city. Each
 * direction has a ref overload for struct addresses and a by-value overload for class addresses,
 * and both forward to one internal generic method. City name, postal code and province code go
 * through IAddress. The nation is handled only when the city has one: through NationId on
 * IAddressModel, or through a Nation object on IAddressViewModel.
 */
using Telvevan.MVVM.Abstractions;

namespace Telvevan.MVVM.Helpers
{
    public static class AddressHelper
    {
        /// <summary>
        /// Struct addresses come by ref, so the changes made through the interface land in the
        /// caller's variable rather than in a copy.
        /// </summary>
        public static void PrepareAddressForLoading<TAddress, TNation>(ref TAddress address,
            ICity<TNation> city)
            where TAddress : struct, IAddress
            where TNation : INation
        {
            PrepareAddressForLoadingInternal(ref address, city);
        }

        /// <summary>
        /// Class addresses are changed in place; passing the parameter by ref to the internal
        /// method only rebinds this local reference, which the caller never sees.
        /// </summary>
        public static void PrepareAddressForLoading<TAddress, TNation>(TAddress address,
            ICity<TNation> city)
            where TAddress : class, IAddress
            where TNation : INation
        {
            PrepareAddressForLoadingInternal(ref address, city);
        }

        public static void PrepareAddressForSaving<TAddress, TNation>(ref TAddress address,
            ICity<TNation> city)
            where TAddress : struct, IAddress
            where TNation : INation
        {
            PrepareAddressForSavingInternal(ref address, city);
        }

        public static void PrepareAddressForSaving<TAddress, TNation>(TAddress address, ICity<TNation> city)
            where TAddress : class, IAddress
            where TNation : INation
        {
            PrepareAddressForSavingInternal(ref address, city);
        }

        internal static void PrepareAddressForLoadingInternal<TAddress, TNation>(ref TAddress address, ICity<TNation> city)
            where TAddress : IAddress
            where TNation : INation
        {
            // With no city there is nothing to fill from, so the address is left as it is.
            if (city is null)
                return;

            if (string.IsNullOrEmpty(address.CityName))
                address.CityName = city.Name;

            if (string.IsNullOrEmpty(address.PostalCode))
                address.PostalCode = city.PostalCode;

            if (string.IsNullOrEmpty(address.ProvinceISOCode))
                address.ProvinceISOCode = city.ProvinceISOCode;

            if (city.Nation != null)
            {
                if (address is IAddressModel addressModel)
                {
                    if (!addressModel.NationId.HasValue)
                        addressModel.NationId = city.Nation?.Id;
                    // Pattern matching a struct TAddress boxes it, so the edited box must be cast
                    // back into address or the nation change would be lost; for classes this
                    // reassigns the same reference.
                    address = (TAddress)addressModel;
                }
                else if (address is IAddressViewModel addressViewModel)
                {
                    // An existing nation is kept, and one is built from the city's nation only
                    // when the view model has none.
                    addressViewModel.Nation ??= new()
                    {
                        Id = city.Nation.Id,
                        ISOCode = city.Nation.ISOCode,
                        Name = city.Nation.Name
                    };
                    address = (TAddress)addressViewModel;
                }
            }
        }

        internal static void PrepareAddressForSavingInternal<TAddress, TNation>(ref TAddress address, ICity<TNation> city)
            where TAddress : IAddress
            where TNation : INation
        {
            if (city is null)
                return;

            // The comparison ignores case, so a CityName of "ROME" against a city named "Rome" is
            // cleared to null, while "Roma" is kept.
            if (string.Equals(address.CityName, city.Name, StringComparison.OrdinalIgnoreCase))
                address.CityName = null;

            if (string.Equals(address.PostalCode, city.PostalCode, StringComparison.OrdinalIgnoreCase))
                address.PostalCode = null;

            if (string.Equals(address.ProvinceISOCode, city.ProvinceISOCode, StringComparison.OrdinalIgnoreCase))
                address.ProvinceISOCode = null;

            if (city.Nation != null)
            {
                if (address is IAddressModel addressModel)
                {
                    if (addressModel.NationId == city.Nation.Id)
                        addressModel.NationId = null;
                    address = (TAddress)addressModel;
                }
                else if (address is IAddressViewModel addressViewModel)
                {
                    // A null Nation gives a null id, which never equals the city's nation id, so
                    // nothing changes.
                    if (addressViewModel.Nation?.Id == city.Nation.Id)
                        addressViewModel.Nation = null;
                    address = (TAddress)addressViewModel;
                }
            }
        }
    }
}
