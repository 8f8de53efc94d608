namespace Telvevan.Components.Icons;

/// <summary>
/// Icon settings shared by every <see cref="HexeIcon"/>, registered by AddHexeIconProviderCore.
/// </summary>
public class HexeIconOptions
{
    /// <summary>
    /// The size of an icon that sets none.
    /// </summary>
    public HexeIconSizeType DefaultSize { get; set; } = HexeIconSizeType.Medium;
}
