namespace Telvevan.Components.Shared;

/// <summary>
/// Represents the current responsive breakpoint of the window
/// </summary>
public enum HexeWindowBreakpoint
{
    /// <summary>
    /// Breakpoint has not been initialized yet
    /// </summary>
    None,
    /// <summary>
    /// Ordered from smallest to largest; None comes first, before initialization.
    /// </summary>
    Xs,
    Sm,
    Md,
    Lg,
    Xl,
    Xxl
}
