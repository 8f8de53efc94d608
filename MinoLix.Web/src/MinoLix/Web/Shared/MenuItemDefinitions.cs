/*
 * Builds a new menu list on each call: one localized management section holding a single dashboard
 * entry with a home icon that links to RoutingPaths.Home. ClientApplicationConfiguration appends
 * this list to its MenuItems during initialization.
 */
using Telvevan.Components.Icons;
using Telvevan.Components.Layout;
using MinoLix.Common.Localization;
using Microsoft.Extensions.Localization;

namespace MinoLix.Web.Shared;

public static class MenuItemDefinitions
{
    public static List<MenuItem> BuildMenuItems(IStringLocalizer<Translations> stringLocalizer) =>
    [
        new MenuSection
        {
            Id = 1000,
            Text = stringLocalizer["Management"],
            Color = "rgb(214, 255, 0, .5)",
            Children =
            [
                new MenuItemWithIcon
                {
                    Id = 3000,
                    Icon = new HexeIconName("Home"),
                    Text = stringLocalizer["Dashboard"],
                    Href = RoutingPaths.Home
                }
            ]
        }
    ];
}
