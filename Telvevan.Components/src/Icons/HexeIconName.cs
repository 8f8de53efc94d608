using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Icons;

/// <summary>
/// An icon to draw: either a well-known icon, which every provider maps to one of its glyphs, or
/// the free name of an icon of the provider in use (one of <see cref="IHexeIconProvider.GetIconNames"/>).
/// The default value holds neither and is empty.
/// </summary>
public readonly struct HexeIconName : IEquatable<HexeIconName>
{
    public static readonly HexeIconName Search = new HexeIconName(HexeWellKnownIconType.Search);
    public static readonly HexeIconName Filter = new HexeIconName(HexeWellKnownIconType.FilterAlt);
    public static readonly HexeIconName WELL_KNOWN_EXPAND_LESS = new HexeIconName(HexeWellKnownIconType.KeyboardArrowUp);
    public static readonly HexeIconName WELL_KNOWN_EXPAND_MORE = new HexeIconName(HexeWellKnownIconType.KeyboardArrowDown);
    public static readonly HexeIconName WELL_KNOWN_VISIBILITY = new HexeIconName(HexeWellKnownIconType.Visibility);
    public static readonly HexeIconName WELL_KNOWN_VISIBILITY_OFF = new HexeIconName(HexeWellKnownIconType.VisibilityOff);

    private readonly HexeWellKnownIconType? _wellKnownIcon;
    private readonly string? _iconName;

    public HexeIconName(HexeWellKnownIconType wellKnownIcon)
    {
        _wellKnownIcon = wellKnownIcon;
        _iconName = null;
    }

    public HexeIconName(string iconName)
    {
        _wellKnownIcon = null;
        _iconName = iconName;
    }

    /// <summary>
    /// True when the icon holds neither a well-known icon nor a name.
    /// </summary>
    public bool IsEmpty => _wellKnownIcon is null && string.IsNullOrEmpty(_iconName);

    public bool TryGetValue(out HexeWellKnownIconType wellKnownIcon)
    {
        wellKnownIcon = _wellKnownIcon.GetValueOrDefault();
        return _wellKnownIcon.HasValue;
    }

    public bool TryGetValue([NotNullWhen(true)] out string? iconName)
    {
        iconName = _iconName;
        return !string.IsNullOrEmpty(_iconName);
    }

    public static implicit operator HexeIconName(HexeWellKnownIconType wellKnownIcon) => new HexeIconName(wellKnownIcon);

    public bool Equals(HexeIconName other) => _wellKnownIcon == other._wellKnownIcon && string.Equals(_iconName, other._iconName, StringComparison.Ordinal);

    public override bool Equals(object? obj) => obj is HexeIconName other && Equals(other);

    public override int GetHashCode() => HashCode.Combine(_wellKnownIcon, _iconName);

    public static bool operator ==(HexeIconName left, HexeIconName right) => left.Equals(right);

    public static bool operator !=(HexeIconName left, HexeIconName right) => !left.Equals(right);

    public override string ToString() => _wellKnownIcon?.ToString() ?? _iconName ?? string.Empty;
}
