/*
 * Tracks the window size and its width breakpoint, and counts nested scroll-lock requests on the
 * document. Initialize registers this service for window resize callbacks and reads the first
 * size. Each resize stores the size, raises the size event, and raises the breakpoint event only
 * when the width crosses into another band.
 */
using Telvevan.Components.Interops;

namespace Telvevan.Components.Services.Window;

internal class HexeWindowService : IHexeWindowService
{
    /// <summary>
    /// Number of outstanding lock requests. The document is locked on the change from 0 to 1 and
    /// unlocked on the change back to 0.
    /// </summary>
    private int _requestedDocumentLockScroll;

    public event Action<RenbetiaWindowSize>? OnSizeChanged;
    public event Action<HexeWindowBreakpoint>? OnBreakpointChanged;

    public RenbetiaWindowSize Size { get; private set; }
    public HexeWindowBreakpoint Breakpoint { get; private set; }

    /// <summary>
    /// Size and Breakpoint keep their default values until this is called.
    /// </summary>
    public void Initialize()
    {
        HexeJsInterops.Dom.ListenWindowResize(this);

        Size = HexeJsInterops.Dom.GetWindowSize();
        Breakpoint = GetBreakpointFromSize(Size);
    }

    /// <summary>
    /// The count rises even outside a browser, but the interop lock call is made only in a browser
    /// and only for the first request.
    /// </summary>
    public void RequestDocumentLockScroll()
    {
        _requestedDocumentLockScroll++;

        if (_requestedDocumentLockScroll == 1
            && OperatingSystem.IsBrowser())
        {
            HexeJsInterops.Dom.LockScroll();
        }
    }

    public void ReleaseDocumentLockScroll()
    {
        // Extra releases at zero are ignored, so the count never goes negative.
        if (_requestedDocumentLockScroll == 0)
        {
            return;
        }

        _requestedDocumentLockScroll--;

        if (_requestedDocumentLockScroll == 0
            && OperatingSystem.IsBrowser())
        {
            HexeJsInterops.Dom.UnlockScroll();
        }
    }

    /// <summary>
    /// The size event fires on every resize, before Breakpoint is updated. The breakpoint event
    /// fires only after a change, with the new value.
    /// </summary>
    internal void OnWindowResize(RenbetiaWindowSize windowSize)
    {
        Size = windowSize;
        OnSizeChanged?.Invoke(windowSize);

        var previousBreakpoint = Breakpoint;
        var newBreakpoint = GetBreakpointFromSize(windowSize);

        Breakpoint = newBreakpoint;

        if (newBreakpoint != previousBreakpoint)
        {
            OnBreakpointChanged?.Invoke(newBreakpoint);
        }
    }

    /// <summary>
    /// Width bands, with lower bounds included: 2560 and up Xxl, 1920 Xl, 1280 Lg, 960 Md, 600 Sm,
    /// below 600 Xs. For example 1366 gives Lg, 959 gives Sm and 600 gives Sm.
    /// </summary>
    private static HexeWindowBreakpoint GetBreakpointFromSize(RenbetiaWindowSize windowSize)
    {
        var width = windowSize.Width;

        if (width >= 2560)
        {
            return HexeWindowBreakpoint.Xxl;
        }
        if (width >= 1920)
        {
            return HexeWindowBreakpoint.Xl;
        }
        if (width >= 1280)
        {
            return HexeWindowBreakpoint.Lg;
        }
        if (width >= 960)
        {
            return HexeWindowBreakpoint.Md;
        }
        if (width >= 600)
        {
            return HexeWindowBreakpoint.Sm;
        }

        return HexeWindowBreakpoint.Xs;
    }
}
