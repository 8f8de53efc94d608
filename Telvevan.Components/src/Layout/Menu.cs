/*
 * Data model for a navigation menu: plain items, coloured sections and icon items that can nest
 * children, a user block, and extra items with action lists. A click on an action is reported as
 * an item id and action id pair. Visibility is decided recursively by ShouldRender against the
 * client application configuration.
 */
using Telvevan.Components.Icons;
using Telvevan.Components.Shared;

namespace Telvevan.Components.Layout;

public class MenuItem
{
    /// <summary>
    /// Unique id for each nav item.
    /// </summary>
    public int Id { get; set; }

    public string? Text { get; set; }

    public string? Href { get; set; }

    /// <summary>
    /// Null means the item is visible under any configuration; otherwise this predicate decides.
    /// </summary>
    public Func<IClientApplicationConfiguration, bool>? IsVisible { get; set; }

    internal virtual bool ShouldRender(IClientApplicationConfiguration applicationConfiguration) =>
        IsVisible == null || IsVisible.Invoke(applicationConfiguration);
}

public class MenuSection : MenuItem
{
    public string? Color { get; set; }

    public List<MenuItem> Children { get; set; } = new List<MenuItem>();

    /// <summary>
    /// A section shows only if its own check passes and, when it has children, at least one child
    /// would show. A section whose two children both return false is hidden, while one with no
    /// children is shown. Nested sections recurse through this rule.
    /// </summary>
    internal override bool ShouldRender(IClientApplicationConfiguration applicationConfiguration) =>
        base.ShouldRender(applicationConfiguration) &&
        (Children.Count == 0 || Children.Any(child => child.ShouldRender(applicationConfiguration)));
}

public class MenuItemWithIcon : MenuItem
{
    public HexeIconName Icon { get; set; }

    public List<MenuItem> Children { get; set; } = new List<MenuItem>();

    /// <summary>
    /// Same rule as MenuSection: hidden when every child is hidden, shown when it has no children.
    /// </summary>
    internal override bool ShouldRender(IClientApplicationConfiguration applicationConfiguration) =>
    	base.ShouldRender(applicationConfiguration) &&
        (Children.Count == 0 || Children.Any(child => child.ShouldRender(applicationConfiguration)));
}

public class MenuUser
{
    public string? ProfilePictureUrl { get; set; }

    public string? Name { get; set; }
}

public class AdditionalMenuItem
{
    public required int AdditionalMenuItemId { get; init; }

    public required string PrimaryLineText { get; set; }

    public string? SecondaryLineText { get; set; }

    public HexeIconName ActionsIcon { get; init; }

    public List<AdditionalMenuItemAction> Actions { get; set; } = new List<AdditionalMenuItemAction>();
}

public class AdditionalMenuItemAction
{
    public required int ActionId { get; init; }

    public HexeIconName Icon { get; init; }

    public required string Text { get; init; }
}

/// <summary>
/// Pairs an AdditionalMenuItemId with one ActionId from that item's Actions, so a handler knows
/// both which item and which action was clicked.
/// </summary>
public readonly struct AdditionalMenuItemActionClickArgs
{
    public required int AdditionalMenuItemId { get; init; }

    public required int ActionId { get; init; }
}
