using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Inputs
{
    /// <summary>
    /// Base class for implementation of common options for all sidenavs working as fuzzy lookup.
    /// </summary>
    /// <typeparam name="TLookupItem">Type of item.</typeparam>
    /// <typeparam name="TFilters">Filters type.</typeparam>
    public abstract class HexeFuzzyLookupOptions<TLookupItem, TFilters> : IHexeFuzzyLookupOptions<TFilters>
        where TLookupItem : ILookupItem
        where TFilters : IFilters, new()
    {
        /// <inheritdoc />
        public TFilters Filters { get; private set; } = new TFilters();

        /// <inheritdoc />
        public abstract string GetRequestUrl();

        /// <inheritdoc />
        public void ClearFilters()
        {
            // A new instance is created rather than clearing fields, so any holder of the previous
            // Filters keeps its values.
            Filters = new TFilters();
        }
    }

    /// <summary>
    /// Base class for implementation of common options for all sidenavs working as fuzzy lookup (with additional entity mask provider).
    /// </summary>
    /// <typeparam name="TLookupItem">Type of item.</typeparam>
    /// <typeparam name="TFilters">Filters type.</typeparam>
    /// <typeparam name="TAdditionalEntityMask">Additional entity mask type.</typeparam>
    public abstract class HexeFuzzyLookupOptions<TLookupItem, TFilters, TAdditionalEntityMask> : HexeFuzzyLookupOptions<TLookupItem, TFilters>, IHexeLookupOptionsAdditionalEntityMask
        where TLookupItem : ILookupItem
        where TFilters : IFilters, new()
        where TAdditionalEntityMask : struct, Enum
    {
        /// <summary>
        /// Instances are meant to come from IHexeLookupOptionsFactory.Create(), so direct
        /// construction is flagged at compile time.
        /// </summary>
        [Obsolete(HexeLookupOptions.CONSTRUCTOR_OBSOLETE_REASON)]
        protected HexeFuzzyLookupOptions()
        { }

        /// <inheritdoc />
        public TAdditionalEntityMask? AdditionalEntityMask { get; set; }

        /// <inheritdoc />
        int? IHexeLookupOptionsAdditionalEntityMask.GetAdditionalEntityMask()
        {
            // The enum is sent as its int value; for example a mask combining flags 1 and 4
            // becomes 5. Convert.ToInt32 throws OverflowException for an underlying value outside
            // the int range.
            return AdditionalEntityMask.HasValue ? Convert.ToInt32(AdditionalEntityMask.Value) : null;
        }
    }
}
