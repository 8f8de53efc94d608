using System;

namespace Telvevan.Components.Services.HotKeys;

/// <summary>
/// Enum of modkeys for <see cref="IHexeHotKeysService"/>
/// </summary>
[Flags]
public enum HotKeysModKey
{
    /// <summary>
    /// Bit flags, so a hotkey can ask for several modifiers at once, e.g. Shift | Control is 5.
    /// </summary>
    None = 0,
    Shift = 1,
    Alt = 2,
    Control = 4,
    Command = 8
}
