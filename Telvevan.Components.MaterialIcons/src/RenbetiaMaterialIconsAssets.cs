/*
 * Builds one asset entry for the icon font stylesheet, giving the same versioned file as a local
 * package path and as a relative CDN path.
 */
using Telvevan.Components.Shared;

namespace Telvevan.Components.MaterialIcons;

public static class RenbetiaMaterialIconsAssets
{
	private const string FONT_VERSION = "v244";
	private const string FONT_CDN_VERSION = "2026.8.25";
	/// <summary>
	/// Both version constants are part of the file name, so changing either one changes both paths.
	/// </summary>
	private const string STYLE_PATH = $"styles/material-symbols-{FONT_VERSION}-{FONT_CDN_VERSION}.css";
	private const string LOCAL_CONTENT_PATH = $"_content/Telvevan.Components.MaterialIcons";

	public static readonly HexeAssets FULL = new()
	{
		LocalPath = $"{LOCAL_CONTENT_PATH}/{STYLE_PATH}",
		CdnPath = STYLE_PATH,
	};
}
