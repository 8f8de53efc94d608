namespace Telvevan.MVVM.Filters;

/// <summary>
/// Marks a type as a set of list filters; it declares no members.
/// </summary>
public interface IFilters
{
}
