namespace Telvevan.Components.Routing;

/// <summary>
/// Which reusable feature to use for <see cref="TelleVo.Route.RouteDefinitionReusableCriteria"/>
/// </summary>
public enum RouteDefinitionReusableCriteria
{
    /// <summary>
    /// Static features of routing with only URL
    /// </summary>
    Url,

    /// <summary>
    /// Dynamic features of routing with URL and params
    /// </summary>
    UrlAndParams
}
