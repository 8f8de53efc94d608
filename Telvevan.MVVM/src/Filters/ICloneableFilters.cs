/*
 * Filters that can produce a copy of themselves, typed as TFilters.
 */
namespace Telvevan.MVVM.Filters;

public interface ICloneableFilters<TFilters> : IFilters
    where TFilters : IFilters
{
    TFilters Clone();
}
