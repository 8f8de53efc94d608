namespace Telvevan.Common.Web.Routing;

/// <summary>
/// One segment of a parsed <see cref="RouteTemplate"/>.
/// </summary>
public sealed class RouteTemplateSegment
{
}
