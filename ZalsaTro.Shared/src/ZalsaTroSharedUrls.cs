
namespace ZalsaTro.Shared;

/// <summary>
/// Contains the urls.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Telvevan.Common.SourceGenerator.Routing.RenbetiaRouteSourceGenerator", "2026.11.4.1")]
public static class ZalsaTroSharedUrls
{
    /// <summary>
    /// Gets root object of the external web api route: /renbetia-sync.
    /// </summary>
    public static ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.MinoLixTemplateNode MinoLix => default;
    /// <summary>
    /// Gets root object of the hub web route: /hub.
    /// </summary>
    public static ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.HubTemplateNode Hub => default;
}
