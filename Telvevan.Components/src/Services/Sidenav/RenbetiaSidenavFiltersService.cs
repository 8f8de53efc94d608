/*
 * Opens the filter editor as a sidenav by delegating to IHexeSidenavService.ShowAsync, with the
 * caller's filter component wrapped in RenbetiaSidenavFiltersContentComponent, localized title,
 * subtitle and apply-button text, and a 30% width instead of the default. The returned task
 * completes when the sidenav closes; its Data holds TFilters only on a positive close where the
 * content supplies a result.
 */
using Telvevan.Components.Filters;
using Telvevan.Components.Resources;
using Telvevan.Components.Sidenavs;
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
    internal class RenbetiaSidenavFiltersService : IHexeSidenavFiltersService
    {
        private readonly IHexeSidenavService _renbetiaSidenavService;
        private readonly IStringLocalizer<Translations> _stringLocalizer;

        public RenbetiaSidenavFiltersService(IHexeSidenavService renbetiaSidenavService, IStringLocalizer<Translations> stringLocalizer)
        {
            _renbetiaSidenavService = renbetiaSidenavService;
            _stringLocalizer = stringLocalizer;
        }

        public Task<RenbetiaSidenavResult<TFilters>> ShowFiltersAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TFiltersSidenavContentComponent, TFilters>(TFilters startingFilters)
            where TFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TFilters>
            where TFilters : ICloneableFilters<TFilters>
        {
            return _renbetiaSidenavService.ShowAsync<RenbetiaSidenavFiltersContentComponent<TFiltersSidenavContentComponent, TFilters>, TFilters>(
                new RenbetiaSidenavOptions
                {
                    Title = _stringLocalizer["Filters"],
                    Subtitle = _stringLocalizer["FiltersSubtitle"],
                    PositiveButtonText = _stringLocalizer["ApplyFilter"],
                    Width = "30%"
                },
                new Dictionary<string, object>
                {
                    { "Filters", startingFilters.Clone() }
                });
        }
    }
}
