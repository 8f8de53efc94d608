namespace Telvevan.Components.Timeline;

/// <summary>
/// Timeline item parameters
/// </summary>
public interface ITimelineItem
{
    /// <summary>
    /// Title of the item
    /// </summary>
    string Title { get; set; }

    /// <summary>
    /// Formatted item date
    /// </summary>
    /// <remarks>
    /// It is meant to be already formatted to provide culture-awareness
    /// </remarks>
    string FormattedDateTime { get; set; }
}
