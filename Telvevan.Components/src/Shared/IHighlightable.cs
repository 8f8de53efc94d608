namespace Telvevan.Components.Shared;

/// <summary>
/// Represents an item that can be highlighted.
/// </summary>
internal interface IHighlightable
{
    /// <summary>
    /// Indicates whether the item ia highlightable or not.
    /// </summary>
    bool IsHighlightable { get; }
}
