/*
 * The static constructor registers the Dashboard page under the empty path and "/home"; Program
 * passes ROUTES to the TelleVo options.
 */
using Telvevan.Components.Routing;
using MinoLix.Web.Pages.Dashboard;

namespace MinoLix.Web.Shared;

public static class RouteDefinition
{
    public static List<HexeRouteDefinition> ROUTES { get; set; } = [];

    static RouteDefinition()
    {
        ROUTES.Add(HexeRouteDefinition.Create<Pages.Dashboard.Dashboard>()
            .WithTemplateUrls([string.Empty, "/home"])
            .Build());
    }
}
