namespace Telvevan.Components.Timeline;

/// <summary>
/// Represents the type of timeline
/// </summary>
public enum TimelineType
{
    /// <summary>
    /// A simple, member-based timeline.
    /// </summary>
    /// <remarks>
    /// Default type
    /// </remarks>
    Default,

    /// <summary>
    /// A timeline with boxed style items.
    /// </summary>
    BoxedItem
}
