/*
 * Filters that describe themselves for display, using a string localizer.
 */
using Microsoft.Extensions.Localization;

namespace Telvevan.MVVM.Filters;

public interface IDisplayableFilters : IFilters
{
    DisplayableFiltersInformation GetDisplayInformation(IStringLocalizer stringLocalizer);
}
