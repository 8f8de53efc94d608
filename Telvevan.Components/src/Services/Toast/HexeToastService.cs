/*
 * Shows toasts through JS interop when running in a browser, and does nothing anywhere else. Each
 * toast rents a z-index from the overlap service and passes a listener to the script. The listener
 * runs the optional action on click and releases the lease on dismiss. The icon glyph comes from
 * the icon provider according to severity, and the screen position comes from the component
 * options.
 */
using Telvevan.Components.Icons;
using Telvevan.Components.Interops;
using Microsoft.Extensions.Options;

namespace Telvevan.Components.Services.Toast;

internal class HexeToastService : IHexeToastService
{
    private readonly HexeOverlapService _overlapService;

    private readonly IHexeIconProvider _iconProvider;
    private readonly RenbetiaComponentOptions _options;

    public HexeToastService(
        HexeOverlapService overlapService,
        IHexeIconProvider iconProvider,
        IOptions<RenbetiaComponentOptions> options)
    {
        _overlapService = overlapService;
        _iconProvider = iconProvider;
        // The options value is read once here, so later option changes are not seen by this
        // instance.
        _options = options.Value;
    }

    public void ShowToast(
        string mainText,
        string? secondaryText = null,
        HexeSeverity severity = HexeSeverity.Neutral)
    {
        // Returns before renting, so no lease is taken when there is no browser to show or dismiss
        // the toast.
        if (OperatingSystem.IsBrowser() == false)
        {
            return;
        }

        // The lease stays held until the script reports a dismissal to the listener, which
        // releases it.
        var lease = _overlapService.RentZIndex();
        var listener = new ToastListener(_overlapService, lease);

        // Severity and toast position are passed to the script as short values of their enum
        // members.
        HexeJsInterops.Toast.Show(
            mainText,
            secondaryText,
            (short)severity,
            lease.ZIndex,
            (short)_options.ToastPosition,
            GetIconGlyph(severity),
            _iconProvider.GetBaseCssClass(),
            listener);
    }

    public void ShowToast(
        string mainText,
        string actionText,
        Action action,
        string? secondaryText = null,
        HexeSeverity severity = HexeSeverity.Neutral)
    {
        if (OperatingSystem.IsBrowser() == false)
        {
            return;
        }

        var lease = _overlapService.RentZIndex();
        var listener = new ToastListener(_overlapService, lease, action);

        HexeJsInterops.Toast.ShowWithAction(
            mainText,
            secondaryText,
            (short)severity,
            lease.ZIndex,
            (short)_options.ToastPosition,
            actionText,
            GetIconGlyph(severity),
            _iconProvider.GetBaseCssClass(),
            listener);
    }

    /// <summary>
    /// Neutral and any severity outside the four mapped ones give an empty glyph, that is, a toast
    /// with no icon.
    /// </summary>
    private string GetIconGlyph(HexeSeverity severity)
    {
        return severity switch
        {
            HexeSeverity.Neutral => string.Empty,

            HexeSeverity.Success => _iconProvider.GetIconGlyph(HexeWellKnownIconType.CheckCircle),
            HexeSeverity.Danger => _iconProvider.GetIconGlyph(HexeWellKnownIconType.Cancel),
            HexeSeverity.Info => _iconProvider.GetIconGlyph(HexeWellKnownIconType.Info),
            HexeSeverity.Warning => _iconProvider.GetIconGlyph(HexeWellKnownIconType.Warning),
            _ => string.Empty,
        };
    }

    /// <summary>
    /// Interop callback target holding one toast's lease and optional action. Without an action, a
    /// click does nothing.
    /// </summary>
    private class ToastListener :
        IOnActionClickListenerComponent,
        IOnDismissListenerComponent
    {
        private readonly HexeOverlapService _overlapService;
        private readonly ZIndexLease _zIndexLease;
        private readonly Action? _action;

        public ToastListener(HexeOverlapService overlapService, ZIndexLease zIndexLease, Action? action = null)
        {
            _overlapService = overlapService;
            _zIndexLease = zIndexLease;
            _action = action;
        }

        public void OnActionClick()
        {
            _action?.Invoke();
        }

        /// <summary>
        /// Returns the toast's z-index to the overlap service. Without this call the lease would
        /// stay last in the list and keep later values above it.
        /// </summary>
        public void OnDismiss()
        {
            _overlapService.ReleaseZIndex(_zIndexLease);
        }
    }
}
