/*
 * Hosts the dialogs that the dialog service asks to show and renders each one as a stacked
 * container holding an overlay, an optional title, the content and up to three action buttons.
 * When the service raises an add request, the provider rents a z-index lease, locks document
 * scrolling and registers the close hotkey for the first dialog, then moves focus into the new
 * dialog and traps it there. A remove request releases the lease and the focus trap, and once no
 * dialogs remain it also removes the hotkey and the scroll lock. A navigation change closes every
 * open dialog, newest first, and sidenav requests disable or re-enable hotkeys while dialogs are
 * open. Handlers are subscribed in OnInitialized and unsubscribed in Dispose, and the async
 * handlers check _isDisposed after each await.
 */
using Telvevan.Components.Buttons;
using Telvevan.Components.Helpers;
using Telvevan.Components.Interops;
using Telvevan.Components.Overlay;
using Telvevan.Components.Resources;
using Telvevan.Components.Services;
using Telvevan.Components.Services.Dialog;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Services.Overlap;
using Telvevan.Components.Services.Sidenav;
using Telvevan.Components.Services.Window;
using Telvevan.Components.Sidenavs;
using Telvevan.Components.Shared;
using Telvevan.Components.Typography;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Dialogs;

/// <summary>
/// Manages and renders a collection of dialogs within an application.
/// </summary>
/// <remarks>Use this component to host and display multiple dialogs, such as alert or confirmation dialogs, in
/// Blazor applications. The provider coordinates dialog display, including modal overlays and keyboard interactions, and
/// ensures that navigation events automatically close any open dialogs. Place an instance of this component in your
/// application's root layout to enable dialog management throughout the app.</remarks>
public class HexeDialogProvider : ComponentBase, IDisposable
{
    /// <summary>
    /// Entries are kept in insertion order, so the last entry is the topmost dialog, which is the
    /// one the close hotkey targets. Each entry keeps its lease so the remove request can release
    /// that exact z-index.
    /// </summary>
    private readonly List<(ZIndexLease ZIndexLease, HexeDialogInstance DialogInstance)> _dialogInstances = [];

    /// <summary>
    /// Set first in Dispose so that async handlers resuming after an await return before calling
    /// StateHasChanged on a disposed component.
    /// </summary>
    private bool _isDisposed = false;

    private readonly HexeNavigationService _navigationService;
    private readonly HexeOverlapService _overlapService;
    private readonly IHexeWindowService _windowService;
    private readonly IHexeDialogService _dialogService;
    private readonly IHexeSidenavService _sidenavService;
    private readonly IHexeHotKeysService _hotKeysService;
    private readonly IClientApplicationConfiguration _applicationConfiguration;
    private readonly IStringLocalizer<Translations> _stringLocalizer;

    /// <summary>
    /// Initializes a new instance of the <see cref="HexeDialogProvider"/> component with the services it uses.
    /// </summary>
    public HexeDialogProvider(HexeNavigationService navigationService, HexeOverlapService overlapService, IHexeWindowService windowService, IHexeDialogService dialogService, IHexeSidenavService sidenavService, IHexeHotKeysService hotKeysService, IClientApplicationConfiguration applicationConfiguration, IStringLocalizer<Translations> stringLocalizer)
    {
        _navigationService = navigationService;
        _overlapService = overlapService;
        _windowService = windowService;
        _dialogService = dialogService;
        _sidenavService = sidenavService;
        _hotKeysService = hotKeysService;
        _applicationConfiguration = applicationConfiguration;
        _stringLocalizer = stringLocalizer;
    }

    /// <summary>
    /// If overridden, this method will be called when the component is initialized.
    /// </summary>
    protected override void OnInitialized()
    {
        _hotKeysService.Initialize();
        _navigationService.OnNavigationChanged += NavigationService_OnNavigationChanged;
        // Any render request from the dialog service re-renders the whole provider and every
        // hosted dialog.
        _dialogService.OnRenderRequest += StateHasChanged;
        _dialogService.OnDialogAddRequest += DialogService_OnDialogAddRequest;
        _dialogService.OnDialogRemoveRequest += DialogService_OnDialogRemoveRequest;
        _sidenavService.OnSidenavAddRequest += SidenavService_OnSidenavAddRequest;
        _sidenavService.OnSidenavRemoveRequest += SidenavService_OnSidenavRemoveRequest;
    }

    /// <summary>
    /// Releases all resources used by the current instance of the class.
    /// </summary>
    /// <remarks>Call this method when you are finished using the object to ensure that all unmanaged and
    /// managed resources are properly released. After calling Dispose, the object should not be used further.
    /// Implements the standard dispose pattern for deterministic cleanup.</remarks>
    public void Dispose()
    {
        _isDisposed = true;

        _hotKeysService.Dispose();

        _navigationService.OnNavigationChanged -= NavigationService_OnNavigationChanged;
        _dialogService.OnRenderRequest -= StateHasChanged;
        _dialogService.OnDialogAddRequest -= DialogService_OnDialogAddRequest;
        _dialogService.OnDialogRemoveRequest -= DialogService_OnDialogRemoveRequest;
        _sidenavService.OnSidenavAddRequest -= SidenavService_OnSidenavAddRequest;
        _sidenavService.OnSidenavRemoveRequest -= SidenavService_OnSidenavRemoveRequest;

        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Scroll lock and hotkey registration happen only when the list is empty at the moment the
    /// request arrives, so later stacked dialogs reuse the ones already in place.
    /// </summary>
    private async void DialogService_OnDialogAddRequest(HexeDialogInstance dialogReference)
    {
        if (_dialogInstances.Count == 0)
        {
            _windowService.RequestDocumentLockScroll();
            // The callback looks up the last entry at key-press time, so it closes whichever
            // dialog is on top then, not necessarily the one being added. The count check covers a
            // press after every dialog is gone but before the hotkey is removed.
            _hotKeysService.Add(_applicationConfiguration.DefaultHotKeys.Close, () => _dialogInstances.Count == 0 ? Task.CompletedTask : _dialogInstances.Last().DialogInstance.CloseAsync(GetDialogResultForClosing(_dialogInstances.Last().DialogInstance)), HotKeysExclude.None, _stringLocalizer["CloseDialog"]);
        }

        // Yielding lets the code that raised the request continue before the dialog is added to
        // the list and rendered.
        await Task.Yield();

        if (_isDisposed)
        {
            return;
        }

        // The lease is stored with the instance so that DialogService_OnDialogRemoveRequest can
        // return it to the overlap service.
        _dialogInstances.Add((_overlapService.RentZIndex(), dialogReference));
        StateHasChanged();

        // The 150 ms delay separates the render request from the focus call, which finds the
        // dialog element by its ElementId.
        await Task.Delay(150);

        if (_isDisposed)
        {
            return;
        }

        // A focus trap is set up only when focusing succeeded, meaning the call returned true.
        if (HexeJsInterops.Dom.SetFocusOnFirstFocusableElement(dialogReference.ElementId))
        {
            HexeJsInterops.FocusTrap.Initialize(dialogReference.ElementId, false);
        }
    }

    private void DialogService_OnDialogRemoveRequest(HexeDialogInstance dialogInstance)
    {
        // The focus trap is disposed even if the instance is not found in the list below.
        HexeJsInterops.FocusTrap.Dispose(dialogInstance.ElementId);

        // Entries are matched by reference, and only the first match is removed. If nothing
        // matches, no lease is released, but the empty-list cleanup below still runs.
        for (var i = 0; i < _dialogInstances.Count; i++)
        {
            if (ReferenceEquals(_dialogInstances[i].DialogInstance, dialogInstance))
            {
                _overlapService.ReleaseZIndex(_dialogInstances[i].ZIndexLease);
                _dialogInstances.RemoveAt(i);
                break;
            }
        }

        // The hotkey is removed before the re-render, while the scroll lock is released only after
        // StateHasChanged has been called.
        if (_dialogInstances.Count == 0)
        {
            _hotKeysService.Remove(_applicationConfiguration.DefaultHotKeys.Close);
        }

        StateHasChanged();

        if (_dialogInstances.Count == 0)
        {
            _windowService.ReleaseDocumentLockScroll();
        }
    }

    private async void NavigationService_OnNavigationChanged(LocationChangedEventArgs args)
    {
        var tasks = new Task[_dialogInstances.Count];

        var taskIndex = 0;
        // The explicit type argument binds to Enumerable.Reverse, which returns a reversed
        // sequence. Without it the call would bind to List.Reverse, which returns void and
        // reverses the list in place. The reversed order starts the topmost dialog's close first.
        foreach (var dialog in _dialogInstances.Reverse<(ZIndexLease ZIndexLease, HexeDialogInstance DialogInstance)>())
        {
            // Every dialog receives the fallback result from GetDialogResultForClosing and true as
            // the second argument. All closes are started before any of them is awaited.
            tasks[taskIndex++] = dialog.DialogInstance.CloseAsync(GetDialogResultForClosing(dialog.DialogInstance), true);
        }

        await Task.WhenAll(tasks);

        if (_isDisposed)
        {
            return;
        }

        StateHasChanged();
    }

    /// <summary>
    /// Opening a sidenav while dialogs are open disables the whole hotkeys service, not just the
    /// close key. With no dialogs open, the hotkeys are left untouched.
    /// </summary>
    private void SidenavService_OnSidenavAddRequest(HexeSidenavInstance sidenavReference)
    {
        if (_dialogInstances.Count == 0)
        {
            return;
        }

        _hotKeysService.Disable();
    }

    private void SidenavService_OnSidenavRemoveRequest(HexeSidenavInstance sidenavReference)
    {
        if (_dialogInstances.Count == 0)
        {
            return;
        }

        // Hotkeys come back only if the overlap service's current z-index belongs to one of the
        // dialogs. For example, if dialogs hold 1001 and 1002 and CurrentZIndex is 1002, hotkeys
        // are enabled; if another layer holds the current value, they stay disabled.
        var lastZIndex = _overlapService.CurrentZIndex;
        if (!_dialogInstances.Any(instance => instance.ZIndexLease.ZIndex == lastZIndex))
        {
            return;
        }

        _hotKeysService.Enable();
    }

    /// <summary>
    /// The hotkey and page-change closes pick the neutral result if a neutral button has text or
    /// is shown with its default label, and is enabled, otherwise the negative result if it has
    /// text and is enabled, and positive as the last fallback.
    /// </summary>
    private static HexeDialogResultKind GetDialogResultForClosing(HexeDialogInstance dialogInstance)
    {
        // The neutral check passes when the button has text or is not hidden, so a hidden neutral
        // button that has text still qualifies. Example: the neutral button is hidden with no
        // text, and the negative button has text and is enabled, so the result is Negative.
        if ((!string.IsNullOrEmpty(dialogInstance.NeutralButton.Text) || !dialogInstance.NeutralButton.IsHidden) && !dialogInstance.NeutralButton.IsDisabled)
        {
            return HexeDialogResultKind.Neutral;
        }

        if (!string.IsNullOrEmpty(dialogInstance.NegativeButton.Text) && !dialogInstance.NegativeButton.IsDisabled)
        {
            return HexeDialogResultKind.Negative;
        }

        return HexeDialogResultKind.Positive;
    }

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each dialog gets its own container in list order. The key on ElementId lets the renderer
        // keep the right DOM and component state for the remaining dialogs when an earlier one is
        // removed. The sequence numbers repeat on every iteration, and the keys tell the entries
        // apart.
        foreach (var (zIndexLease, dialogInstance) in _dialogInstances)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "hexe-dialog-container");
            // The leased z-index stacks later dialogs, together with their overlays, above earlier
            // ones when the overlap service hands out higher values.
            builder.AddAttribute(2, "style", $"z-index:{zIndexLease.ZIndex};");
            builder.SetKey(dialogInstance.ElementId);

            builder.OpenComponent<HexeOverlay>(3);
            builder.AddComponentParameter(4, "IsVisible", true);
            builder.CloseComponent();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "id", dialogInstance.ElementId);
            // A non-empty Width is applied as both width and max-width. Passing null leaves the
            // style attribute out.
            builder.AddAttribute(7, "style", !string.IsNullOrEmpty(dialogInstance.Width) ? $"width:{dialogInstance.Width};max-width:{dialogInstance.Width};" : null);
            builder.AddAttribute(8, "class", "hexe-dialog " + dialogInstance.DialogClass);
            builder.AddAttribute(9, "role", "dialog");

            if (!dialogInstance.HideTitleBar)
            {
                builder.OpenComponent<HexeText>(10);
                builder.AddComponentParameter(11, "Class", "hexe-dialog-title");
                builder.AddComponentParameter(12, "Type", HexeTextType.H5);
                builder.AddAttribute(13, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(14, dialogInstance.Title)));
                builder.CloseComponent();
            }

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "hexe-dialog-content");
            builder.AddContent(17, dialogInstance.RenderContent);
            builder.CloseElement();

            // The actions row is emitted when any button is not hidden. A visible negative button
            // without text passes this check but is not rendered below.
            if (!dialogInstance.PositiveButton.IsHidden || !dialogInstance.NeutralButton.IsHidden || !dialogInstance.NegativeButton.IsHidden)
            {
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "hexe-dialog-actions");

                if (!dialogInstance.PositiveButton.IsHidden)
                {
                    builder.OpenComponent<HexeButton>(20);
                    builder.AddComponentParameter(21, "Variant", dialogInstance.PositiveButton.Variant);
                    builder.AddComponentParameter(22, "Color", dialogInstance.PositiveButton.Color);
                    builder.AddComponentParameter(23, "Disabled", dialogInstance.PositiveButton.IsDisabled);
                    // The spinner shows on the button whose result kind matches
                    // RequestedDialogResult.
                    builder.AddComponentParameter(24, "ShowLoading", dialogInstance.RequestedDialogResult == HexeDialogResultKind.Positive);
                    // The wrapped handler keeps the click from re-rendering the provider by
                    // itself. Visible changes rely on StateHasChanged from the dialog service's
                    // render or remove requests.
                    builder.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => dialogInstance.CloseAsync(HexeDialogResultKind.Positive))));
                    // An empty Text falls back to the localized "Confirm" label.
                    builder.AddAttribute(26, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(27, !string.IsNullOrEmpty(dialogInstance.PositiveButton.Text) ? dialogInstance.PositiveButton.Text : _stringLocalizer["Confirm"].Value)));
                    builder.CloseComponent();
                }

                if (!dialogInstance.NeutralButton.IsHidden)
                {
                    builder.OpenComponent<HexeButton>(28);
                    builder.AddComponentParameter(29, "Variant", dialogInstance.NeutralButton.Variant);
                    builder.AddComponentParameter(30, "Color", dialogInstance.NeutralButton.Color);
                    builder.AddComponentParameter(31, "Disabled", dialogInstance.NeutralButton.IsDisabled);
                    builder.AddComponentParameter(32, "ShowLoading", dialogInstance.RequestedDialogResult == HexeDialogResultKind.Neutral);
                    builder.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => dialogInstance.CloseAsync(HexeDialogResultKind.Neutral))));
                    // An empty Text falls back to the localized "Cancel" label. This matches
                    // GetDialogResultForClosing, which treats a visible neutral button as usable
                    // even when it has no text.
                    builder.AddAttribute(34, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(35, !string.IsNullOrEmpty(dialogInstance.NeutralButton.Text) ? dialogInstance.NeutralButton.Text : _stringLocalizer["Cancel"].Value)));
                    builder.CloseComponent();
                }

                // Unlike the other two buttons, the negative button has no fallback label and is
                // rendered only when it has text.
                if (!dialogInstance.NegativeButton.IsHidden && !string.IsNullOrEmpty(dialogInstance.NegativeButton.Text))
                {
                    if (dialogInstance.IsolateNegativeButton)
                    {
                        // The spacer grows to fill the free space in a flex row, which separates
                        // the negative button from the others.
                        builder.AddMarkupContent(36, "<span style=\"display:flex; flex:1;\"></span>");
                    }

                    builder.OpenComponent<HexeButton>(37);
                    builder.AddComponentParameter(38, "Variant", dialogInstance.NegativeButton.Variant);
                    builder.AddComponentParameter(39, "Color", dialogInstance.NegativeButton.Color);
                    builder.AddComponentParameter(40, "Disabled", dialogInstance.NegativeButton.IsDisabled);
                    builder.AddComponentParameter(41, "ShowLoading", dialogInstance.RequestedDialogResult == HexeDialogResultKind.Negative);
                    builder.AddComponentParameter(42, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => dialogInstance.CloseAsync(HexeDialogResultKind.Negative))));
                    builder.AddAttribute(43, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(44, dialogInstance.NegativeButton.Text)));
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }

            // These calls close the dialog element first and then the outer container, in that
            // order.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
