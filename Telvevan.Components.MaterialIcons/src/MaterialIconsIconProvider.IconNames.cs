/*
 * Supplies the provider's icon names, built once from the MaterialIconType enum's member names.
 */
using Telvevan.Components.Icons;

namespace Telvevan.Components.MaterialIcons;

/// <summary>
/// Google Material Symbols icon provider.
/// </summary>
internal sealed partial class MaterialIconsIconProvider : IHexeIconProvider
{
    public MaterialIconsIconProvider()
    {
    }

    /// <summary>
    /// Built on first access and shared by all instances; the read-only wrapper stops callers from
    /// changing the array.
    /// </summary>
    private static readonly Lazy<IReadOnlyList<string>> ICON_NAMES = new Lazy<IReadOnlyList<string>>(() =>
    {
        return Array.AsReadOnly(Enum.GetNames<MaterialIconType>());
    });
}
