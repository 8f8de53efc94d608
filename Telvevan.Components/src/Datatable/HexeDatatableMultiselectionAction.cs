using Telvevan.Components.Buttons;

namespace Telvevan.Components.Datatable;

/// <summary>
/// A button of the bottom bar shown while items are checked. When its action returns true the
/// selection is cleared.
/// </summary>
public sealed class HexeDatatableMultiselectionAction<TItem>
{
    public string? Description { get; init; }

    public ButtonColor Color { get; init; }

    /// <summary>
    /// Set by the datatable while the action runs.
    /// </summary>
    public bool IsInProgress { get; set; }

    public Func<bool>? IsHidden { get; init; }

    public Func<bool>? IsDisabled { get; init; }

    public required Func<HexeDatatableSelection<TItem>, Task<bool>> Action { get; init; }
}
