namespace Telvevan.Components.Datatable;

/// <summary>
/// A page mark on the scroll scrubber of a datatable.
/// </summary>
internal sealed class DatatableScrollScrubberPagePoint
{
    public int Number { get; init; }

    public DatatableScrollScrubberPagePointType Type { get; init; }

    public bool IsVisible { get; init; }

    /// <summary>
    /// The CSS top of the mark, e.g. "120.5px".
    /// </summary>
    public required string TopPosition { get; init; }
}
