namespace Telvevan.Common.Web.Routing;

/// <summary>
/// ASP.NET Core route template parser.
/// </summary>
public sealed class RouteTemplate
{
    /// <summary>
    /// Actual route template text.
    /// </summary>
    public string TemplateText { get; }

    /// <summary>
    /// Parsed route template segments.
    /// </summary>
    public RouteTemplateSegment[] Segments { get; }

    /// <summary>
    /// The segments array is stored as passed, not copied, so later changes to it show through
    /// Segments.
    /// </summary>
    internal RouteTemplate(
        string templateText,
        RouteTemplateSegment[] segments)
    {
        TemplateText = templateText;
        Segments = segments;
    }
}
