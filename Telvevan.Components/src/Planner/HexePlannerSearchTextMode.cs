using System;

namespace Telvevan.Components.Planner;

/// <summary>
/// Enum to define the level of text search
/// </summary>
/// <remarks>
/// Default value is <see cref="Items"/>
/// </remarks>
public enum HexePlannerSearchTextMode
{
    /// <summary>
    /// <see cref="HexePlanner{TRow, TItem, TItemModel, TFilters}"/> will search in all item text fields, that can be configured from <see cref="HexePlannerComponentBase{TRow, TItem, TItemModel, TFilters}.GetSearchableItemText(TItem)"/>
    /// </summary>
    Items = 0,

    /// <summary>
    /// <see cref="HexePlanner{TRow, TItem, TItemModel, TFilters}"/> will search in all planner rows, that can be configured from <see cref="HexePlannerComponentBase{TRow, TItem, TItemModel, TFilters}.GetSearchableRowText(TRow)"/>
    /// </summary>
    Rows
}
