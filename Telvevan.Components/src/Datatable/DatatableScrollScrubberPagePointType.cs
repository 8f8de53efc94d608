namespace Telvevan.Components.Datatable;

/// <summary>
/// Weight given to a point on the scroll scrubber.
/// </summary>
internal enum DatatableScrollScrubberPagePointType
{
    /// <summary>
    /// Prominent date entry...
    /// </summary>
    Primary,

    /// <summary>
    /// Less prominent date entry...
    /// </summary>
    Secondary
}
