using System;
using Telvevan.Components.Shared;

namespace Telvevan.Components.Services.Window;

/// <summary>
/// Service to manage window sizes and breakpoints
/// </summary>
public interface IHexeWindowService
{
    /// <summary>
    /// Fired when window width size has changed
    /// </summary>
    event Action<RenbetiaWindowSize> OnSizeChanged;

    /// <summary>
    /// Fired when window breakpoint has changed
    /// </summary>
    event Action<HexeWindowBreakpoint> OnBreakpointChanged;

    /// <summary>
    /// Current window size
    /// </summary>
    RenbetiaWindowSize Size { get; }

    /// <summary>
    /// Current window breakpoint
    /// </summary>
    HexeWindowBreakpoint Breakpoint { get; }

    /// <summary>
    /// Initializes the service if needed
    /// </summary>
    void Initialize();

    /// <summary>
    /// Asks that document scrolling be locked, for example while an overlay is open.
    /// </summary>
    void RequestDocumentLockScroll();

    /// <summary>
    /// Releases a scroll lock requested with RequestDocumentLockScroll.
    /// </summary>
    void ReleaseDocumentLockScroll();
}
