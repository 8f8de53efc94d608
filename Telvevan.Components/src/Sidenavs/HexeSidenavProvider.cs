/*
 * Hosts the sidenavs that the sidenav service asks to add or remove, keeping each one in a list
 * paired with a rented z-index lease and rendering it as a fixed full-screen container with an
 * overlay and a right-hand aside. The first sidenav added locks document scroll and registers a
 * close hotkey, and removing the last one undoes both. Adding works in steps across a yield and
 * two delays: the instance is rendered closed, then switched to open, and only then is focus moved
 * into it and trapped. A navigation change closes every open sidenav without animation.
 * Subscriptions made in OnInitialized are undone in Dispose, and a disposed flag stops async
 * handlers that resume later.
 */
using Telvevan.Components.Interops;
using Telvevan.Components.Services;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Helpers;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Resources;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telvevan.Components.Overlay;
using Telvevan.Components.Services.Sidenav;
using Telvevan.Components.Services.Overlap;
using Telvevan.Components.Buttons;
using Microsoft.Extensions.Localization;
using Telvevan.Components.Typography;
using Telvevan.Components.Services.Window;

namespace Telvevan.Components.Sidenavs
{
    /// <summary>
    /// Provides a component for managing and displaying a sidenav within an application.
    /// </summary>
    /// <remarks>The HexeSidenavProvider component serves as a container for a sidenav, allowing for the display 
    /// and management of sidenav instances dynamically within the application. It is responsible for handling events 
    /// related to the opening and closing of the sidenav based on user interactions or application state
    /// changes.</remarks>
    public class HexeSidenavProvider : ComponentBase, IDisposable
    {
        /// <summary>
        /// Kept in opening order, so the last entry is the most recently opened sidenav, which the
        /// close hotkey targets; each lease is returned to the overlap service when its entry is
        /// removed.
        /// </summary>
        private readonly List<(ZIndexLease ZIndexLease, HexeSidenavInstance Instance)> _sidenavInstances = new();
        private readonly IHexeSidenavService _sidenavService;
        private readonly IHexeWindowService _windowService;
        private readonly HexeNavigationService _navigationService;
        private readonly IStringLocalizer<Translations> _stringLocalizer;
        private readonly IHexeHotKeysService _hotKeysService;
        private readonly HexeOverlapService _overlapService;
        private readonly IClientApplicationConfiguration _applicationConfiguration;
        /// <summary>
        /// Checked after every await in the async handlers so that work resuming after disposal
        /// does not render or touch the DOM.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="HexeSidenavProvider"/> class.
        /// </summary>
        /// <param name="sidenavService">The service responsible for managing sidenav operations.</param>
        /// <param name="windowService">The service that handles window-related operations.</param>
        /// <param name="navigationService">The service that manages navigation within the application.</param>
        /// <param name="stringLocalizer">The localizer used to retrieve localized strings for translations.</param>
        /// <param name="hotKeysService">The service responsible for handling hot keys within the application.</param>
        /// <param name="overlapService">The service responsible for managing overlapping UI elements and ordering them.</param>
        /// <param name="applicationConfiguration">The configuration object containing application-specific settings.</param>
        public HexeSidenavProvider(IHexeSidenavService sidenavService, IHexeWindowService windowService, HexeNavigationService navigationService, IStringLocalizer<Translations> stringLocalizer, IHexeHotKeysService hotKeysService, HexeOverlapService overlapService, IClientApplicationConfiguration applicationConfiguration)
        {
            _sidenavService = sidenavService;
            _windowService = windowService;
            _navigationService = navigationService;
            _stringLocalizer = stringLocalizer;
            _hotKeysService = hotKeysService;
            _overlapService = overlapService;
            _applicationConfiguration = applicationConfiguration;
        }

        /// <summary>
        /// Performs initialization logic after the component's parameters are set and the component is ready for use.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The hotkeys service is initialized before any sidenav can be added, since the add
            // handler registers the close hotkey on it.
            _hotKeysService.Initialize();

            _navigationService.OnNavigationChanged += NavigationService_OnNavigationChanged;
            // Instance setters only call RequestRender on the service, so this subscription is
            // what makes their changes to texts, buttons and classes show up.
            _sidenavService.OnRenderRequest += StateHasChanged;
            _sidenavService.OnSidenavAddRequest += SidenavService_OnSidenavAddRequest;
            _sidenavService.OnSidenavRemoveRequest += SidenavService_OnSidenavRemoveRequest;
        }

        /// <summary>
        /// Releases all resources used by the <see cref="HexeSidenavProvider"/> component.
        /// </summary>
        public void Dispose()
        {
            // Set before anything else is torn down so that handlers awaiting a delay return as
            // soon as they resume.
            _isDisposed = true;

            _hotKeysService.Dispose();

            _navigationService.OnNavigationChanged -= NavigationService_OnNavigationChanged;
            _sidenavService.OnRenderRequest -= StateHasChanged;
            _sidenavService.OnSidenavAddRequest -= SidenavService_OnSidenavAddRequest;
            _sidenavService.OnSidenavRemoveRequest -= SidenavService_OnSidenavRemoveRequest;

            GC.SuppressFinalize(this);
        }

        #region API event handlers

        private async void SidenavService_OnSidenavAddRequest(HexeSidenavInstance sidenavInstance)
        {
            // Scroll lock and the close hotkey are set up only while the list is empty, so a
            // second stacked sidenav does not lock scroll or register the hotkey again.
            if (_sidenavInstances.Count == 0)
            {
                _windowService.RequestDocumentLockScroll();

                _hotKeysService.Add(_applicationConfiguration.DefaultHotKeys.Close, () =>
                {
                    // The hotkey closes the last entry with a negative result; the count check
                    // turns a press after every sidenav has gone into a no-op.
                    return _sidenavInstances.Count == 0
                        ? Task.CompletedTask
                        : _sidenavInstances.Last().Instance.CloseAsync(HexeSidenavResultKind.Negative);
                }, HotKeysExclude.None, "Close sidenav");
            }

            // Yielding lets the event's caller continue before the list changes; the provider may
            // have been disposed by the time execution resumes.
            await Task.Yield();
            if (_isDisposed) return;

            var sidenavZIndexLease = _overlapService.RentZIndex();

            _sidenavInstances.Add((sidenavZIndexLease, sidenavInstance));
            // This first render adds the container while IsOpen is still false, so the aside
            // carries the "closed" class and the overlay is hidden.
            StateHasChanged();

            // The short delay puts the closed state in the DOM before the class changes to
            // "opened", so the element first appears closed and then opens.
            await Task.Delay(50);
            if (_isDisposed) return;

            sidenavInstance.IsOpen = true;
            StateHasChanged();

            // Focus is set only after a further 150 ms, once the aside has been rendered open.
            await Task.Delay(150);
            if (_isDisposed) return;

            // The focus trap is set up only when the call reports that a focusable element was
            // found and focused.
            if (HexeJsInterops.Dom.SetFocusOnFirstFocusableElement(sidenavInstance.ElementId))
            {
                HexeJsInterops.FocusTrap.Initialize(sidenavInstance.ElementId);
            }
        }

        private void SidenavService_OnSidenavRemoveRequest(HexeSidenavInstance sidenavInstance)
        {
            // The focus trap is disposed first, before the entry is looked up.
            HexeJsInterops.FocusTrap.Dispose(sidenavInstance.ElementId);

            for (var a = 0; a < _sidenavInstances.Count; a++)
            {
                // Entries are matched by reference, and the loop stops at the first match, so one
                // removal releases at most one lease; an instance not in the list releases nothing
                // but still triggers a render.
                if (_sidenavInstances[a].Instance == sidenavInstance)
                {
                    _overlapService.ReleaseZIndex(_sidenavInstances[a].ZIndexLease);
                    _sidenavInstances.RemoveAt(a);
                    break;
                }
            }

            // The close hotkey is removed only once no sidenav remains, so closing the top one of
            // two keeps the hotkey for the other.
            if (_sidenavInstances.Count == 0)
            {
                _hotKeysService.Remove(_applicationConfiguration.DefaultHotKeys.Close);
            }

            StateHasChanged();

            // Scroll lock is released only after the last sidenav is removed, after the re-render
            // has been requested.
            if (_sidenavInstances.Count == 0)
            {
                _windowService.ReleaseDocumentLockScroll();
            }
        }

        private async void NavigationService_OnNavigationChanged(Microsoft.AspNetCore.Components.Routing.LocationChangedEventArgs args)
        {
            // The array is sized from the count before any close starts.
            var tasks = new Task[_sidenavInstances.Count];
            var a = 0;
            // Reversed so the most recently opened sidenav is closed first: with A then B open,
            // B's close is started before A's.
            foreach (var (_, sidenavInstance) in Enumerable.Reverse(_sidenavInstances))
            {
                // Closing with skipAnimation set and a negative result, so callers awaiting Result
                // see a cancel after navigating away.
                tasks[a++] = sidenavInstance.CloseAsync(HexeSidenavResultKind.Negative, skipAnimation: true);
            }

            await Task.WhenAll(tasks);

            // The provider may be disposed while the closes are awaited, so no render is requested
            // in that case.
            if (_isDisposed) return;

            StateHasChanged();
        }

        #endregion

        /// <summary>
        /// Constructs the render tree for the component using the specified render tree builder.
        /// </summary>
        /// <param name="builder">The render tree builder used to define the component's DOM structure and bindings. Must not be null.</param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // render sidenavs
            foreach (var (zIndexLease, sidenavInstance) in _sidenavInstances)
            {
                // One container per list entry, in opening order; sequence numbers repeat on each
                // pass of the loop, as render trees allow.
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "id", sidenavInstance.ElementId);
                builder.AddAttribute(2, "class", $"hexe-sidenav-container {sidenavInstance.Class}");
                // The z-index comes from the lease rented when the sidenav was added.
                builder.AddAttribute(3, "style", "display:flex; position:fixed; top:0; width:100%; height:100%; z-index:" + zIndexLease.ZIndex);
                // Keying on the element id lets the diff match each container to its instance when
                // one in the middle of the stack is removed.
                builder.SetKey(sidenavInstance.ElementId);

                builder.OpenComponent<HexeOverlay>(4);
                // The overlay follows IsOpen, so it is hidden on the first render and shown once
                // the add handler sets the instance open.
                builder.AddComponentParameter(5, nameof(HexeOverlay.IsVisible), sidenavInstance.IsOpen);
                // Clicking the overlay closes this sidenav with a negative result, the same as the
                // cancel button.
                builder.AddComponentParameter(6, nameof(HexeOverlay.OnClick), EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() =>
                {
                    return sidenavInstance.CloseAsync(HexeSidenavResultKind.Negative);
                })));
                builder.CloseComponent();

                builder.AddMarkupContent(7, "\n\n        ");

                builder.OpenElement(8, "aside");
                builder.AddAttribute(9, "class", "hexe-sidenav hexe-sidenav-right hexe-elevation-4 " + (sidenavInstance.IsOpen ? "opened" : "closed"));
                // Above the Sm breakpoint the configured width is used; at Sm or smaller the
                // sidenav takes the full width.
                builder.AddAttribute(10, "style", "--hexe-sidenav-width:" + (_windowService.Breakpoint > HexeWindowBreakpoint.Sm ? sidenavInstance.Width : "100%"));

                // The header, and the subtitle with it, is rendered only for a non-blank title, so
                // a subtitle without a title is never shown.
                if (!string.IsNullOrWhiteSpace(sidenavInstance.Title))
                {
                    builder.OpenElement(11, "div");
                    builder.AddAttribute(12, "class", "hexe-sidenav-header");

                    builder.OpenComponent<HexeText>(13);
                    builder.AddComponentParameter(14, nameof(HexeText.Type), HexeTextType.H4);
                    builder.AddAttribute(15, nameof(HexeText.ChildContent), (RenderFragment)((builder2) =>
                    {
                        builder2.AddContent(16, sidenavInstance.Title);
                    }));
                    builder.CloseComponent();

                    builder.AddMarkupContent(17, "\n\n                    ");
                    builder.OpenElement(18, "small");
                    builder.AddContent(19, sidenavInstance.Subtitle);
                    builder.CloseElement();

                    builder.CloseElement();
                }

                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "hexe-sidenav-content");
                builder.AddContent(22, sidenavInstance.RenderContent);
                builder.CloseElement();

                builder.AddMarkupContent(23, "\n\n            ");
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "hexe-sidenav-actions");

                // Custom actions replace the whole default area: both buttons and the additional
                // actions content are left out.
                if (sidenavInstance.RenderCustomActionsContent != null)
                {
                    builder.AddContent(26, sidenavInstance.RenderCustomActionsContent);
                }
                else
                {
                    if (!sidenavInstance.IsPositiveButtonHidden)
                    {
                        builder.OpenComponent<HexeButton>(27);
                        builder.AddComponentParameter(28, nameof(HexeButton.Variant), ButtonVariant.Filled);
                        builder.AddComponentParameter(29, nameof(HexeButton.Color), ButtonColor.Primary);
                        builder.AddComponentParameter(30, nameof(HexeButton.Disabled), sidenavInstance.IsPositiveButtonDisabled);
                        builder.AddComponentParameter(31, nameof(HexeButton.OnClick), EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() =>
                        {
                            return sidenavInstance.CloseAsync(HexeSidenavResultKind.Positive);
                        })));
                        builder.AddAttribute(32, nameof(HexeButton.ChildContent), (RenderFragment)((builder2) =>
                        {
                            // Without text set through the options or SetPositiveButtonText, the
                            // localized "Confirm" string is used.
                            builder2.AddContent(33, sidenavInstance.PositiveButtonText ?? _stringLocalizer["Confirm"]);
                        }));
                        builder.CloseComponent();
                    }

                    if (!sidenavInstance.IsNegativeButtonHidden)
                    {
                        builder.OpenComponent<HexeButton>(34);
                        builder.AddComponentParameter(35, nameof(HexeButton.Variant), ButtonVariant.Filled);
                        builder.AddComponentParameter(36, nameof(HexeButton.OnClick), EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() =>
                        {
                            return sidenavInstance.CloseAsync(HexeSidenavResultKind.Negative);
                        })));
                        builder.AddAttribute(37, nameof(HexeButton.ChildContent), (RenderFragment)((builder2) =>
                        {
                            // Without text set through the options or SetNegativeButtonText, the
                            // localized "Cancel" string is used.
                            builder2.AddContent(38, sidenavInstance.NegativeButtonText ?? _stringLocalizer["Cancel"]);
                        }));
                        builder.CloseComponent();
                    }

                    // Additional actions come after the default buttons and are rendered even when
                    // both buttons are hidden.
                    builder.AddContent(39, sidenavInstance.RenderAdditionalActionsContent);
                }

                builder.CloseElement();

                builder.CloseElement();

                builder.CloseElement();
            }
        }
    }
}
