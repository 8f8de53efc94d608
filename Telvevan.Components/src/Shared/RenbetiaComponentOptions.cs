/*
 * Settings for the component library. The four required members must be set in the object
 * initializer, and the others start with the defaults shown, e.g. an empty Routes list, fallback
 * route "/" and '~' as the virtual URL identifier character.
 */
using Telvevan.Components.Routing;

namespace Telvevan.Components.Shared;

public class RenbetiaComponentOptions
{
    public required string WebServerBaseUrl { get; set; }
    public required string ApplicationName { get; set; }
    public required string ApplicationVersion { get; set; }
    public required string AntiforgeryTokenCookieName { get; set; }
    public string AntiforgeryTokenHeaderName { get; set; } = "XSRF-TOKEN";
    public string? ExportEntityEndpoint { get; set; }
    public string? ConvertCurrencyEndpoint { get; set; }
    public List<HexeRouteDefinition> Routes { get; set; } = [];
    public string? ApplicationDarkThemeLogoUrl { get; set; }
    public string? ApplicationLightThemeLogoUrl { get; set; }
    public string FallbackRoute { get; set; } = "/";
    public char VirtualUrlIdentifierChar { get; set; } = '~';
    public HexeToastPositionType ToastPosition { get; set; } = HexeToastPositionType.BottomRight;
    public bool UseLocalNetwork { get; set; }
}
