/*
 * Filters carrying a flag for excluding obsolete entities.
 */
namespace Telvevan.MVVM.Filters;

public interface IExcludeObsoleteFilter : IFilters
{
    bool ExcludeObsolete { get; set; }
}
