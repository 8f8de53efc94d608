/*
 * Builds display information for any displayable filters object.
 */
namespace Telvevan.MVVM.Filters;

public interface IDisplayableFiltersInformationBuilder
{
    DisplayableFiltersInformation GetDisplayableInformation(IDisplayableFilters filters);
}
