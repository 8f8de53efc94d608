namespace Telvevan.Components.Dividers;

/// <summary>
/// Layout of a divider line.
/// </summary>
public enum DividerType
{
    /// <summary>
    /// This is the default style of divider and is commonly used to separate items in a list.
    /// </summary>
    FullWidth,
    
    /// <summary>
    /// Inset dividers are used when the list item is preceded with an icon. This allows for separation of both items.
    /// </summary>
    Inset,
    
    /// <summary>
    /// Middle dividers are commonly used in chat message, media controls, and other things that aren't entirely list-based.       
    /// </summary>
    Middle
}
