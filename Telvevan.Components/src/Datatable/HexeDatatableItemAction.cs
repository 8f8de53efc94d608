using Telvevan.Components.Buttons;

namespace Telvevan.Components.Datatable;

/// <summary>
/// An action on the row of an item.
/// </summary>
public sealed class HexeDatatableItemAction<TItem>
{
    public string? Description { get; init; }

    public HexeIconName Icon { get; init; }

    public ButtonColor Color { get; init; }

    /// <summary>
    /// Hides the action on the rows of the items it returns true for.
    /// </summary>
    public Func<TItem, bool>? IsHidden { get; init; }

    public required Func<TItem, Task> Action { get; init; }
}
