using Telvevan.Components.Datatable;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.Models;
using System;
using System.Collections.Generic;

namespace Telvevan.Components.Inputs
{
    /// <summary>
    /// Class providing options for sidenavs working with lookup data.
    /// </summary>
    public class HexeLookupOptions
    {
        /// <summary>
        /// Shared by every obsolete protected constructor so all of them point to the same factory
        /// method.
        /// </summary>
        public const string CONSTRUCTOR_OBSOLETE_REASON = "Use " + nameof(IHexeLookupOptionsFactory) + "." + nameof(IHexeLookupOptionsFactory.Create) + "() method instead.";
    }

    /// <summary>
    /// Base class for implementation of options for all sidenavs working with lookup data.
    /// </summary>
    /// <typeparam name="TLookupItem">Type of item.</typeparam>
    /// <typeparam name="TFilters">Filters type.</typeparam>
    public abstract class HexeLookupOptions<TLookupItem, TFilters> : HexeFuzzyLookupOptions<TLookupItem, TFilters>, IHexeLookupOptions<TFilters>
        where TLookupItem : ILookupItem
        where TFilters : IFilters, new()
    {
        [Obsolete(HexeLookupOptions.CONSTRUCTOR_OBSOLETE_REASON)]
        protected HexeLookupOptions()
        { }

        /// <inheritdoc />
        public bool DisableEditCreateEntity { get; set; }

        /// <inheritdoc />
        public bool DisableFiltersEdit { get; set; }

        /// <inheritdoc />
        public List<int> GroupBy { get; } = new();

        /// <inheritdoc />
        public List<OrderBy> OrderBy { get; } = new();

        /// <inheritdoc />
        public virtual List<HexeLookupOptionsCreateEntityOption> GetCreateEntityOptions()
        {
            // Null means no create options; callers skip this method when DisableEditCreateEntity
            // is true.
            return null;
        }

        /// <summary>
        /// Get URL to navigate to when user wants to edit currently selected item.
        /// </summary>
        /// <param name="item">Item to edit.</param>
        /// <returns></returns>
        public abstract string GetEditEntityRoute(TLookupItem item);

        /// <inheritdoc />
        public abstract string GetCreateEntityRoute(string[] args);
    }

    /// <summary>
    /// Base class for implementation of options for all sidenavs working with lookup data (with additional entity mask provider).
    /// </summary>
    /// <typeparam name="TLookupItem">Type of item.</typeparam>
    /// <typeparam name="TFilters">Filters type.</typeparam>
    /// <typeparam name="TAdditionalEntityMask">Additional entity mask type.</typeparam>
    public abstract class HexeLookupOptions<TLookupItem, TFilters, TAdditionalEntityMask> : HexeLookupOptions<TLookupItem, TFilters>, IHexeLookupOptionsAdditionalEntityMask
        where TLookupItem : ILookupItem
        where TFilters : IFilters, new()
        where TAdditionalEntityMask : struct, Enum
    {
        [Obsolete(HexeLookupOptions.CONSTRUCTOR_OBSOLETE_REASON)]
        protected HexeLookupOptions()
        { }

        /// <inheritdoc />
        public TAdditionalEntityMask? AdditionalEntityMask { get; set; }

        /// <inheritdoc />
        int? IHexeLookupOptionsAdditionalEntityMask.GetAdditionalEntityMask()
        {
            // Same conversion as the fuzzy variant: the enum value becomes its int, and null means
            // no mask is sent.
            return AdditionalEntityMask.HasValue ? Convert.ToInt32(AdditionalEntityMask.Value) : null;
        }
    }

    /// <summary>
    /// Class providing option for creation of entity.
    /// </summary>
    public class HexeLookupOptionsCreateEntityOption
    {
        /// <summary>
        /// Description of this option.<br />
        /// Can be used, for example, for different entity types.
        /// </summary>
        public string Description { get; init; }

        /// <summary>
        /// Arguments appended to the generated create new entity URL.
        /// </summary>
        public string[] Arguments { get; init; }
    }

    /// <summary>
    /// Interface for definition options for all sidenavs working with lookup data.
    /// </summary>
    /// <typeparam name="TFilters">Filters type.</typeparam>
    public interface IHexeLookupOptions<TFilters> : IHexeFuzzyLookupOptions<TFilters>
        where TFilters : IFilters
    {
        /// <summary>
        /// Group by.
        /// </summary>
        List<int> GroupBy { get; }

        /// <summary>
        /// Order by.
        /// </summary>
        List<OrderBy> OrderBy { get; }

        /// <summary>
        /// Flag indicating whether users can create (and further) edit selected entity.
        /// If set to <c>true</c> then this returns <c>null</c> in method <see cref="GetCreateEntityOptions"/>.
        /// </summary>
        bool DisableEditCreateEntity { get; set; }

        /// <summary>
        /// Flag indicating whether users can show (and modify) current selected filters.
        /// </summary>
        bool DisableFiltersEdit { get; set; }

        /// <summary>
        /// Get options for entity creation options.
        /// If there is none (i.e. <see cref="DisableEditCreateEntity"/> is <c>true</c>) then this returns <c>null</c>.
        /// </summary>
        /// <remarks>
        /// NOTE: This method is not called if <see cref="DisableEditCreateEntity"/> is <see langword="true"/>.
        /// </remarks>
        List<HexeLookupOptionsCreateEntityOption> GetCreateEntityOptions()
        {
            // The default body lets implementers without create options skip this method; null
            // stands for none.
            return null;
        }

        /// <summary>
        /// Get URL to navigate to when user wants to create a new entity.<br />
        /// Last generated URL is appended by joined arguments.
        /// </summary>
        /// <remarks>
        /// NOTE: This method is not called if <see cref="DisableEditCreateEntity"/> is <see langword="true"/>.
        /// </remarks>
        /// <param name="args">0..N arguments to append as a kind of 'page parameters'.</param>
        /// <returns></returns>
        string GetCreateEntityRoute(string[] args);
    }
}
