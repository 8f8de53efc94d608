using System;

namespace Telvevan.Components.Shared;

/// <summary>
/// Represents which parts of a client application configuration have changed
/// </summary>
[Flags]
public enum ClientApplicationConfigurationChangeType
{
    /// <summary>
    /// Bit flags, so Configuration | Theme is 5; there is no zero member to mean no change.
    /// </summary>
    Configuration = 1 << 0,
    MenuItems = 1 << 1,
    Theme = 1 << 2
}
