/*
 * Opens lookup pickers as sidenavs through IHexeSidenavService.ShowAsync, one path for a single
 * item and one for a list. Both pass the same localized title and subtitle, a 50% width and two
 * component parameters, Selection and Options. They differ only in the base type required of the
 * content component and in the result type, TLookupItem versus List<TLookupItem>. The result's
 * Data is filled only on a positive close when the content component returns a result.
 */
using Telvevan.Components.Inputs;
using Telvevan.Components.Resources;
using Telvevan.Components.Sidenavs;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace Telvevan.Components.Services.Sidenav
{
    internal class RenbetiaSidenavLookupService : IHexeSidenavLookupService
    {
        private readonly IHexeSidenavService _sidenavService;
        private readonly IStringLocalizer<Translations> _stringLocalizer;

        public RenbetiaSidenavLookupService(IHexeSidenavService sidenavService, IStringLocalizer<Translations> stringLocalizer)
        {
            _sidenavService = sidenavService;
            _stringLocalizer = stringLocalizer;
        }

        public Task<RenbetiaSidenavResult<TLookupItem>> ShowSingleLookupAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TLookupSidenavContentComponent, TLookupItem, TFilters, TIdentifier>(HexeLookupOptions<TLookupItem, TFilters> lookupOptions, TLookupItem selection = null)
            where TLookupSidenavContentComponent : RenbetiaSingleLookupSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier>
            where TLookupItem : class, ILookupItem<TIdentifier>
            where TFilters : IFilters, new()
        {
            // The dictionary keys become attribute names in ShowAsync, so they must match the
            // content component's parameter names; a null selection is still added as an explicit
            // null.
            return _sidenavService.ShowAsync<TLookupSidenavContentComponent, TLookupItem>(
                new RenbetiaSidenavOptions
                {
                    Title = _stringLocalizer["Lookup"],
                    Subtitle = _stringLocalizer["LookupSubtitle"],
                    Width = "50%"
                },
                new Dictionary<string, object>
                {
                    { "Selection", selection },
                    { "Options", lookupOptions }
                });
        }

        public Task<RenbetiaSidenavResult<List<TLookupItem>>> ShowMultiLookupAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TLookupSidenavContentComponent, TLookupItem, TFilters, TIdentifier>(HexeLookupOptions<TLookupItem, TFilters> lookupOptions, List<TLookupItem> selection = null)
            where TLookupSidenavContentComponent : HexeMultiLookupSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier>
            where TLookupItem : class, ILookupItem<TIdentifier>
            where TFilters : IFilters, new()
        {
            // Same as the single lookup except that the content must derive from the multi-lookup
            // base and the result is the selected list; no positive button text is set, so it
            // stays null in the options.
            return _sidenavService.ShowAsync<TLookupSidenavContentComponent, List<TLookupItem>>(
                new RenbetiaSidenavOptions
                {
                    Title = _stringLocalizer["Lookup"],
                    Subtitle = _stringLocalizer["LookupSubtitle"],
                    Width = "50%"
                },
                new Dictionary<string, object>
                {
                    { "Selection", selection },
                    { "Options", lookupOptions }
                });
        }
    }
}
