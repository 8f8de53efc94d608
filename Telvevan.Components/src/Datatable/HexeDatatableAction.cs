using Telvevan.Components.Buttons;

namespace Telvevan.Components.Datatable;

/// <summary>
/// An action of the whole datatable: a toolbar icon button, or a button of the bottom bar of a
/// simple datatable, which shows its Color.
/// </summary>
public sealed class HexeDatatableAction
{
    public string? Description { get; init; }

    public HexeIconName Icon { get; init; }

    public ButtonColor Color { get; init; }

    public Func<bool>? IsHidden { get; init; }

    public Func<bool>? IsDisabled { get; init; }

    public required Func<Task> Action { get; init; }
}
