using Telvevan.Components.Icons;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.HtmlViewer;

/// <summary>
/// Describes one clickable icon for the HTML viewer by pairing the icon with its click callback;
/// IsDisabled may be left null.
/// </summary>
public class HexeHtmlViewerIconAction
{
    /// <summary>
    /// Unique name for that icon and action
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// What icon to be used
    /// </summary>
    public HexeIconName Icon { get; set; }
    
    /// <summary>
    /// What Action to call when the Icon is clicked
    /// </summary>
    public EventCallback Action { get; set; }
    
    /// <summary>
    /// A function that determines whether the button should be disabled
    /// </summary>
    public Func<bool>? IsDisabled { get; set; }
}
