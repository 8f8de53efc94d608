/*
 * Group records filled by IEnumerableExtensions: a 1-based GroupId, a parent id that is null at
 * the top level, the key text, key data when the key is an ItemGroupKey, and an optional summary.
 */
using Telvevan.MVVM.Models;

namespace Telvevan.MVVM.Abstractions;

public interface IItemGroup
{
    int GroupId { get; set; }

    int? ParentGroupId { get; set; }

    string? Description { get; set; }

    ItemGroupKey? GroupKeyData { get; set; }
}

public interface IItemGroup<TSummary> : IItemGroup
    where TSummary : class
{
    TSummary? Summary { get; set; }
}
