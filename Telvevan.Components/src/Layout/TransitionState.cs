namespace Telvevan.Components.Layout;

/// <summary>
/// Represents the state of an open/close transition.
/// </summary>
public enum TransitionState
{
    /// <summary>
    /// The element is closed.
    /// </summary>
    Closed,

    /// <summary>
    /// The element is opening.
    /// </summary>
    Opening,

    /// <summary>
    /// The element is open.
    /// </summary>
    Open,

    /// <summary>
    /// The element is closing.
    /// </summary>
    Closing,
}
