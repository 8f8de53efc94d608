/*
 * A tree view item that decides through IsValidItem whether it matches a given filters object.
 */
using Telvevan.MVVM.Filters;

namespace Telvevan.MVVM.Abstractions;

public interface IFilterableTreeViewItem<TIdentifier, TFilters> : ITreeViewItem<TIdentifier> 
    where TIdentifier : struct
    where TFilters : IFilters
{
    bool IsValidItem(TFilters filter);
}
