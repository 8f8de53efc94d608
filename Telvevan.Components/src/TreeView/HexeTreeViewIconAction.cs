namespace Telvevan.Components.TreeView;

using Telvevan.Components.Icons;
using Microsoft.AspNetCore.Components;
using System;

/// <summary>
/// Defines an icon action that can be rendered inside a tree view node, including the visual icon,
/// the callback invoked on click, and an optional state hint.
/// </summary>
public class HexeTreeViewIconAction
{
    /// <summary>
    /// Gets or sets the icon rendered to the user.
    /// </summary>
    /// <value>Icon identifier from <see cref="HexeIconName"/>.</value>
    public HexeIconName Icon { get; set; }

    /// <summary>
    /// Gets or sets the callback invoked when the user clicks the icon.
    /// </summary>
    /// <value>An awaited action executed on activation.</value>
    public EventCallback Action { get; set; }

    /// <summary>
    /// Gets or sets an optional predicate to determine whether the action is disabled.
    /// </summary>
    /// <value>Delegate that returns <c>true</c> when the action should be visually disabled.</value>
    public Func<bool> IsDisabled { get; set; }

    /// <summary>
    /// Gets or sets an optional human-readable description (e.g. for tooltips or accessibility).
    /// </summary>
    public string Description { get; set; }
}
