/*
 * Describes the default font stylesheet as one relative path, stored under the package's _content
 * folder as LocalPath and bare as CdnPath.
 */
namespace Telvevan.Components.Shared;

public static class RenbetiaDefaultFontAssets
{
    private const string FONT_VERSION = "v39";
    private const string FONT_CDN_VERSION = "2026.8.25";
    private const string STYLE_PATH = $"styles/noto-sans-{FONT_VERSION}-{FONT_CDN_VERSION}.css";

    public static readonly HexeAssets NOTO_SANS = new ()
    {
        LocalPath = $"_content/Telvevan.Components/{STYLE_PATH}",
        CdnPath = STYLE_PATH
    };
}
