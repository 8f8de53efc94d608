namespace Telvevan.Components.Virtualization;

/// <summary>
/// Interface for virtualization render items
/// </summary>
public interface IHexeVirtualizeRenderItem
{
    /// <summary>
    /// Identifies the item for rendering.
    /// </summary>
    string RenderId { get; }
    /// <summary>
    /// When true the item is drawn as a placeholder instead of its content.
    /// </summary>
    bool RenderAsPlaceholder { get; }

}
