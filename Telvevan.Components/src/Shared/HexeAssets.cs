namespace Telvevan.Components.Shared;

/// <summary>
/// A stylesheet the index page links, from the app (LocalPath) or from the content network
/// (CdnPath, relative to its base), with the origins to preconnect to.
/// </summary>
public class HexeAssets
{
    public required string LocalPath { get; init; }

    public required string CdnPath { get; init; }

    /// <summary>
    /// Origins the stylesheet loads from (e.g. its fonts), for &lt;link rel="preconnect"&gt;.
    /// </summary>
    public string[] PreconnectOrigins { get; init; } = [];
}
