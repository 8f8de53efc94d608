/*
 * Holds the date a planner context menu acts on, plus the item, which is read through the optional
 * render element.
 */
using System;

namespace Telvevan.Components.Components.Planner;

public class HexePlannerContextMenuItem<TItem> where TItem : class
{
    public required DateOnly Date { get; init; }
    public TItem? Item => RenderItem?.Item;
    internal Telvevan.Components.Planner.RenderItemElementBase<TItem>? RenderItem { get; init; }
}
