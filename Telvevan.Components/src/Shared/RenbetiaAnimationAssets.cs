/*
 * Describes the animation stylesheet as one relative path, stored under the package's _content
 * folder as LocalPath and bare as CdnPath.
 */
namespace Telvevan.Components.Shared;

public static class RenbetiaAnimationAssets
{
    private const string ANIMATIONS_VERSION = "v4.1.1";
    private const string ANIMATIONS_CDN_VERSION = "2026.8.25";
    private const string STYLE_PATH = $"styles/animate-{ANIMATIONS_VERSION}-{ANIMATIONS_CDN_VERSION}.css";

    public static readonly HexeAssets REDUCED = new()
    {
        LocalPath = $"_content/Telvevan.Components/{STYLE_PATH}",
        CdnPath = STYLE_PATH
    };
}
