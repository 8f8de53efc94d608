/*
 * Renders the application's side navigation layout: a menu built from the admin application
 * configuration, the list of navigations in progress, and the main content area. The menu's state
 * rests on three flags: open, mini size and the current window breakpoint. SetCurrentBreakpoint
 * resets them when the window crosses a size band, and the toggle methods change them on user
 * action; each change goes through UpdateMenuClasses and ForceRender. Expandable menu groups are
 * rebuilt from the configured menu items. They coordinate through the MenuItemOpened subject so
 * that only one group stays expanded. Rendering is gated by a one-shot flag, so any state change
 * must go through ForceRender to appear.
 */
using System.Text;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Dividers;
using Telvevan.Components.DropdownMenus;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Interops;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.Dialog;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Services.Storage;
using Telvevan.Components.Services.Window;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using R3;

namespace Telvevan.Components.Layout
{
    [OptimizeSetParameters]
    public partial class RenbetiaSidenavLayout : ComponentBase, IDisposable, IOnMouseEnterListenerComponent, IOnMouseLeaveListenerComponent
    {
        /// <summary>
        /// Public so other code can target the main content element by this id.
        /// </summary>
        public const string MAIN_CONTENT_ELEMENT_ID = "main-content";

        /// <summary>
        /// The two widths are written into CSS custom properties by UpdateStyle rather than applied
        /// directly.
        /// </summary>
        private const string NORMAL_MENU_SIZE = "350px";
        private const string MINI_MENU_SIZE = "70px";

        private const string OVERFLOW_HIDDEN_CLASS = "overflow-hidden";

        /// <summary>
        /// Local storage key holding the user's mini-size choice, which is read back when the
        /// window reaches the Lg band.
        /// </summary>
        private const string LOCAL_STORAGE_HAS_MINI_SIZE_KEY = $"{nameof(RenbetiaSidenavLayout)}-has-mini-size";

        /// <summary>
        /// The group the user last expanded through ToggleAsync, so that opening or closing the
        /// menu can collapse and re-expand it.
        /// </summary>
        private ExpandableGroup? _expandedGroup;

        private string? _menuCssClass;

        private bool _isMenuOpen = true;
        private bool _hasMiniSize;
        /// <summary>
        /// Persisted mini-size preference, applied only when the breakpoint moves into the Lg band.
        /// </summary>
        private bool _hasMiniSizeToRestore;
        /// <summary>
        /// Guards against registering the DOM listeners twice and tells Dispose whether there is
        /// anything to unregister.
        /// </summary>
        private bool _mouseEventsAlreadyRegistered;

        /// <summary>
        /// One-shot render permission consumed by ShouldRender; it starts true so the first render
        /// happens.
        /// </summary>
        private bool _shouldRender = true;

        private string? _style;

        /// <summary>
        /// Flipped on each visibility change of the user dropdown; while true, hover no longer
        /// opens or closes the mini menu.
        /// </summary>
        private bool _userDropdownMenuOpened;

        private HexeWindowBreakpoint _currentBreakpoint;

        /// <summary>
        /// Expandable containers looked up by navigation URI; NavigationService_OnUrlChanged
        /// re-keys an entry when that URI changes.
        /// </summary>
        private readonly Dictionary<NavigationUri, HexeExpandableContainer> _expandableContainerRefs = new();
        /// <summary>
        /// Expandable groups keyed by menu item id, rebuilt from scratch by UpdateExpandableGroups.
        /// </summary>
        private readonly Dictionary<int, ExpandableGroup> _expandableGroupRefs = new();

        private readonly StringBuilder _styleBuilder = new(128);
        private readonly StringBuilder _menuCssClassBuilder = new(32);

        /// <summary>
        /// Base DOM id of the sidenav content; the "-aside" suffixed id is used for the mouseleave
        /// listener.
        /// </summary>
        private readonly string _sidenavContentElementId = ComponentHelper.CreateUniqueId("sdc");

        private readonly IOptions<RenbetiaComponentOptions> _options;
        private readonly IHexeWindowService _windowService;
        private readonly IHexeDialogService _dialogService;
        private readonly IAdminClientApplicationConfiguration _applicationConfiguration;
        private readonly IStringLocalizer<Translations> _stringLocalizer;
        private readonly RenbetiaLocalStorageService _localStorageService;
        private readonly HexeNavigationService _navigationService;
        private readonly IWebAssemblyHostEnvironment _environment;

        public RenbetiaSidenavLayout(IOptions<RenbetiaComponentOptions> options,
            IHexeWindowService windowService,
            IHexeDialogService dialogService,
            IClientApplicationConfiguration applicationConfiguration,
            IStringLocalizer<Translations> stringLocalizer,
            RenbetiaLocalStorageService localStorageService,
            HexeNavigationService navigationService,
            IWebAssemblyHostEnvironment environment)
        {
            _options = options;
            _windowService = windowService;
            _dialogService = dialogService;

            // Only the admin configuration exposes the menu items, menu user and theme that this
            // layout reads, so construction fails early when the registered configuration is of
            // another kind.
            _applicationConfiguration = applicationConfiguration as IAdminClientApplicationConfiguration
                ?? throw new InvalidOperationException($"'{nameof(RenbetiaSidenavLayout)}' draws the menu of the " +
                    $"application, so the registered '{nameof(IClientApplicationConfiguration)}' has to be an " +
                    $"'{nameof(IAdminClientApplicationConfiguration)}' as well.");

            _stringLocalizer = stringLocalizer;
            _localStorageService = localStorageService;
            _navigationService = navigationService;
            _environment = environment;
        }

        [Parameter, EditorRequired]
        public RenderFragment ChildContent { get; set; } = default!;

        [Parameter]
        public int NotificationCount { get; set; }

        [Parameter]
        public EventCallback<AdditionalMenuItemActionClickArgs> OnAdditionalMenuItemActionClick { get; set; }

        [Parameter]
        public EventCallback OnNotificationsIconClick { get; set; }

        [Parameter]
        public EventCallback OnLogoutClick { get; set; }

        /// <summary>
        /// This event takes place when the admin user wants to see it's user profile.
        /// </summary>
        [Parameter]
        public EventCallback OnUserProfileClick { get; set; }

        /// <summary>
        /// Publishes the id of each group as it opens; every other ExpandableGroup subscribes and
        /// collapses, which keeps the menu to one expanded group.
        /// </summary>
        internal Subject<int> MenuItemOpened { get; } = new();

        /// <summary>
        /// Notification count setter to properly re-render the content.
        /// </summary>
        /// <param name="notificationCount">New notification count value.</param>
        [ObserveParameterChange(nameof(NotificationCount))]
        private void OnNotificationCountChanged(int notificationCount)
        {
            // Without this, a new count would not pass the ShouldRender gate and the badge would
            // keep its old value.
            ForceRender();
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Defaults to false (full width) when nothing has been stored.
            _hasMiniSizeToRestore = _localStorageService.GetValue<bool>(LOCAL_STORAGE_HAS_MINI_SIZE_KEY, false);

            _applicationConfiguration.OnChange += ApplicationConfiguration_OnChange;
            _windowService.OnBreakpointChanged += WindowService_OnBreakpointChanged;

            _navigationService.OnNavigationChanged += NavigationService_OnNavigationChanged;
            _navigationService.OnUrlChanged += NavigationService_OnUrlChanged;
            _navigationService.OnNavigationsInProgressChanged += ForceRender;

            // Must run before UpdateMenuClasses because it sets the open and mini flags that the
            // classes are built from.
            SetCurrentBreakpoint(_windowService.Breakpoint);

            UpdateStyle();
            UpdateMenuClasses();
            // Builds the groups for the menu items available now;
            // ApplicationConfiguration_OnChange rebuilds them when the items change.
            UpdateExpandableGroups();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)
            {
                // Registration only succeeds after the configuration is initialized; otherwise
                // ApplicationConfiguration_OnChange retries later.
                TryRegisterMouseEvents();
            }
        }

        protected override bool ShouldRender()
        {
            // Returns the flag and resets it, so each ForceRender permits exactly one render;
            // several ForceRender calls before a render still yield a single render.
            var result = _shouldRender;

            _shouldRender = false;

            return result;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);

            // Unsubscribing from the long-lived services keeps them from holding on to and calling
            // into this disposed layout.
            _applicationConfiguration.OnChange -= ApplicationConfiguration_OnChange;
            _windowService.OnBreakpointChanged -= WindowService_OnBreakpointChanged;

            _navigationService.OnNavigationChanged -= NavigationService_OnNavigationChanged;
            _navigationService.OnUrlChanged -= NavigationService_OnUrlChanged;
            _navigationService.OnNavigationsInProgressChanged -= ForceRender;

            // The two listeners use two element ids, matching the ones registered in
            // TryRegisterMouseEvents.
            if (_mouseEventsAlreadyRegistered)
            {
                HexeJsInterops.Dom.UnregisterEventListener(_sidenavContentElementId, "mouseenter");
                HexeJsInterops.Dom.UnregisterEventListener(_sidenavContentElementId + "-aside", "mouseleave");
            }

            // Disposing each group ends its MenuItemOpened subscription before the subject itself
            // is disposed.
            foreach (var expandableGroupRef in _expandableGroupRefs.Values)
            {
                expandableGroupRef.Dispose();
            }

            _expandableGroupRefs.Clear();

            MenuItemOpened.Dispose();
        }

        public void OnMouseEnter()
        {
            // Hover expansion only applies to the mini menu at the Lg band and above, and is
            // suspended while the user dropdown is open so the menu does not collapse under it.
            if (_userDropdownMenuOpened || !_hasMiniSize || _currentBreakpoint < HexeWindowBreakpoint.Lg)
            {
                return;
            }

            // Fire-and-forget because the listener interface is synchronous; ToggleMenuAsync
            // returns early if the menu is already open.
            ToggleMenuAsync(true).AndForget();
        }

        public void OnMouseLeave()
        {
            if (_userDropdownMenuOpened || !_hasMiniSize || _currentBreakpoint < HexeWindowBreakpoint.Lg)
            {
                return;
            }

            ToggleMenuAsync(false).AndForget();
        }

        /// <summary>
        /// Async void because it is an event handler; anything after the first await runs after the
        /// configuration event has returned.
        /// </summary>
        private async void ApplicationConfiguration_OnChange(ClientApplicationConfigurationChangeType changeType)
        {
            UpdateStyle();
            UpdateMenuClasses();

            // Groups are rebuilt only when menu items change, since rebuilding disposes every
            // group and resets its expanded state.
            if (changeType.HasFlag(ClientApplicationConfigurationChangeType.MenuItems))
            {
                UpdateExpandableGroups();
            }

            // Yields first so the style and class updates are applied in one render after the
            // event handler has returned.
            await Task.Yield();

            ForceRender();

            // It's necessary to wait some time in order to let the HTML get rendered
            await Task.Delay(50);

            // By now IsInitialized may have become true, which is the condition
            // TryRegisterMouseEvents needs to attach listeners.
            TryRegisterMouseEvents();
        }

        private void WindowService_OnBreakpointChanged(HexeWindowBreakpoint breakpoint)
        {
            SetCurrentBreakpoint(breakpoint);
            // Classes are recomputed because SetCurrentBreakpoint may have changed the open and
            // mini flags.
            UpdateMenuClasses();

            ForceRender();
        }

        private void NavigationService_OnNavigationChanged(NavigationChangedEventArgs args)
        {
            StateHasChanged();
        }

        private void NavigationService_OnUrlChanged(UrlChangedEventArgs args)
        {
            // Fix the ExpandableContainer ref to preserve its associated instance
            if (_expandableContainerRefs.Remove(args.Old, out var expandableContainerRef))
            {
                _expandableContainerRefs[args.New] = expandableContainerRef;
                ForceRender();
            }
        }

        private void ForceRender()
        {
            _shouldRender = true;

            StateHasChanged();
        }

        private void TryRegisterMouseEvents()
        {
            if (_mouseEventsAlreadyRegistered)
            {
                return;
            }

            // The listener targets are only registered once the configuration is initialized, so
            // an early call leaves the flag unset and can be retried.
            if (!_applicationConfiguration.IsInitialized)
            {
                return;
            }

            // Set before the interop calls so a repeated call cannot register a second listener
            // pair.
            _mouseEventsAlreadyRegistered = true;

            // This function is called when the initialized is changed, `RenderFragment` updates the DOM
            // but doesn't render itself, so it's necessary to wait for the next render to take place...
            HexeJsInterops.Dom
                .RegisterEventListener(_sidenavContentElementId, this, "mouseenter");
            HexeJsInterops.Dom
                .RegisterEventListener(_sidenavContentElementId + "-aside", this, "mouseleave");
        }

        private void UpdateExpandableGroups()
        {
            // Recursive helper: sections only pass their children through, while each item with an
            // icon gets a group, after its own children have been processed.
            static void UpdateExpandableGroups(List<MenuItem> menuItems, Dictionary<int, ExpandableGroup> expandableGroups,
                RenbetiaSidenavLayout parentLayout)
            {
                foreach (var menuItem in menuItems)
                {
                    if (menuItem is MenuSection menuSection)
                    {
                        UpdateExpandableGroups(menuSection.Children, expandableGroups, parentLayout);
                    }
                    else if (menuItem is MenuItemWithIcon menuItemWithIcon)
                    {
                        UpdateExpandableGroups(menuItemWithIcon.Children, expandableGroups, parentLayout);
                        expandableGroups[menuItem.Id] = new(menuItem.Id, parentLayout);
                    }
                }
            }

            // Disposing old groups drops their MenuItemOpened subscriptions; otherwise stale
            // groups would still react to opens.
            foreach (var expandableGroupRef in _expandableGroupRefs.Values)
            {
                expandableGroupRef.Dispose();
            }

            _expandableGroupRefs.Clear();

            UpdateExpandableGroups(_applicationConfiguration.MenuItems, _expandableGroupRefs, this);
        }

        private async Task ToggleExpandableContainerAsync(NavigationInProgress navigationInProgress)
        {
            // Only navigations with child navigations have a container to toggle; a navigation
            // with no registered container is ignored.
            if (navigationInProgress.ChildrenNavigations.Count == 0 || !_expandableContainerRefs
                .TryGetValue(navigationInProgress.RouteData.Uri, out var expandableContainerRef))
            {
                return;
            }

            // A container that is mid-transition is neither opened nor closed, but a render is
            // still requested below.
            if (expandableContainerRef.CurrentState == TransitionState.Open)
            {
                await expandableContainerRef.CloseAsync();
            }
            else if (expandableContainerRef.CurrentState == TransitionState.Closed)
            {
                await expandableContainerRef.OpenAsync();
            }

            _shouldRender = true;

            StateHasChanged();
        }

        /// <summary>
        /// Example: at Md with the menu closed, a click opens the menu instead of navigating; at a
        /// breakpoint below Lg with the menu open, the click navigates and then closes the menu.
        /// </summary>
        private Task NavigateToAsync(MenuItem menuItem)
        {
            // This value controls if it's necessary to force the sidenav to open or close after handling the navigation
            bool? forcedMenuState = null;

            // Below Lg with the menu closed the item is not clickable, and only at exactly Md does
            // the click open the menu; at smaller breakpoints nothing happens.
            if (!IsMenuItemClickable())
            {
                if (_currentBreakpoint == HexeWindowBreakpoint.Md && !_isMenuOpen)
                {
                    forcedMenuState = true;
                }
            }
            else if (!string.IsNullOrEmpty(menuItem.Href))
            {
                // Below Lg the menu overlays the content, so it is closed once the user has chosen
                // a destination.
                if (_currentBreakpoint < HexeWindowBreakpoint.Lg)
                {
                    forcedMenuState = false;
                }

                _navigationService.NavigateTo(menuItem.Href);
            }

            // When no state is forced, the menu is left as it is.
            return forcedMenuState != null
                ? ToggleMenuAsync(forcedMenuState.Value)
                : Task.CompletedTask;
        }

        private Task RestoreNavigationAsync(NavigationInProgress navigation)
        {
            // Clicking the navigation that is already current changes nothing.
            if (IsNavigationActive(navigation))
            {
                return Task.CompletedTask;
            }

            // Prevent any extra side-effect like navigation in progress replacement
            _navigationService.NavigateTo(navigation.RouteData.Uri.OriginalAbsoluteUri, preventNavigationInProgress: false);

            Task openExpandableContainerTask = Task.CompletedTask;

            // Expands the restored navigation's container, if one is registered, so its children
            // are visible.
            if (_expandableContainerRefs.TryGetValue(navigation.RouteData.Uri, out var expandableGroupRef))
            {
                openExpandableContainerTask = expandableGroupRef.OpenAsync();
            }

            var closeMenuTask = Task.CompletedTask;

            if (_currentBreakpoint < HexeWindowBreakpoint.Lg)
            {
                closeMenuTask = ToggleMenuAsync(false);
            }

            ForceRender();

            // The container opening and the menu closing run at the same time, and the returned
            // task waits for both.
            return Task.WhenAll(openExpandableContainerTask, closeMenuTask);
        }

        private void RemoveNavigation(NavigationInProgress navigationInProgress)
        {
            var navigationUri = navigationInProgress.RouteData.Uri;

            // The container entry is dropped only for navigations with children, the only kind
            // that has one.
            if (navigationInProgress.ChildrenNavigations.Count > 0 && _expandableContainerRefs
                .ContainsKey(navigationUri))
            {
                _expandableContainerRefs.Remove(navigationUri);
            }

            _navigationService.RemoveNavigationInProgress(navigationUri, false,
                navigationInProgress.RouteData.ParameterValues);
        }

        private async Task RemoveAllNavigationsAsync()
        {
            var dialogResult = await _dialogService.ShowWarningAlertAsync(_stringLocalizer["CloseAllNavigationsTitleQuestion"], _stringLocalizer["Warning"], positiveButtonText: _stringLocalizer["Close"],
                negativeButtonText: _stringLocalizer["Cancel"]);

            // Any result other than Positive, including dismissing the dialog, leaves the
            // navigations in place.
            if (dialogResult == HexeDialogResultKind.Positive)
            {
                _navigationService.RemoveAllNavigationsInProgress();
            }
        }

        private bool IsNavigationActive(NavigationInProgress navigationInProgress)
        {
            // Compares navigation URIs, so the match follows whatever equality NavigationUri
            // defines.
            return navigationInProgress.RouteData.Uri == _navigationService.CurrentUri;
        }

        private bool IsMenuItemClickable()
        {
            // If the menu is collapsed (md breakpoint)
            if (_currentBreakpoint < HexeWindowBreakpoint.Lg && !_isMenuOpen)
            {
                return false;
            }

            return true;
        }

        private void SetCurrentBreakpoint(HexeWindowBreakpoint breakpoint)
        {
            // Repeating the same breakpoint keeps the user's current open and mini state.
            if (_currentBreakpoint == breakpoint)
            {
                return;
            }

            // Flags are reset only when entering a band from another band or from None; moving
            // between breakpoints inside one band keeps them. Example: going from Lg to Md closes
            // the menu and sets mini size; going back to Lg closes it again and restores the
            // stored mini-size choice.
            if (breakpoint < HexeWindowBreakpoint.Md)
            {
                // When the window has been sized to lower that's "md", it's necessary to force the menu sizes
                if (_currentBreakpoint == HexeWindowBreakpoint.None || _currentBreakpoint >= HexeWindowBreakpoint.Md)
                {
                    _isMenuOpen = false;
                    _hasMiniSize = true;
                }
            }
            else if (breakpoint >= HexeWindowBreakpoint.Md && breakpoint < HexeWindowBreakpoint.Lg)
            {
                if (_currentBreakpoint == HexeWindowBreakpoint.None ||
                    _currentBreakpoint < HexeWindowBreakpoint.Md || _currentBreakpoint >= HexeWindowBreakpoint.Lg)
                {
                    _isMenuOpen = false;
                    _hasMiniSize = true;
                }
            }
            else if (_currentBreakpoint == HexeWindowBreakpoint.None || _currentBreakpoint < HexeWindowBreakpoint.Lg)
            {
                _isMenuOpen = false;
                // With a stored value of false, the Lg band gets the full-width expanded menu,
                // because the open flag only matters in mini size.
                _hasMiniSize = _hasMiniSizeToRestore;
            }

            _currentBreakpoint = breakpoint;
        }

        private Task ToggleMenuAsync(bool? openStateToForce = null)
        {
            var initialIsOpenValue = _isMenuOpen;

            // A null argument toggles; a value forces that state.
            _isMenuOpen = openStateToForce ?? !_isMenuOpen;

            // If the value hasn't changed, force anything else for this call
            if (initialIsOpenValue == _isMenuOpen)
            {
                return Task.CompletedTask;
            }

            UpdateMenuClasses();
            ForceRender();

            // Ensure that the current expanded group is colapsed/expanded correctly
            if (_expandedGroup != null)
            {
                // We must close it in the opposite way
                if (!_isMenuOpen)
                {
                    return _expandedGroup.CloseAsync();
                }
                else
                {
                    return _expandedGroup.OpenAsync();
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Toggles the expanded size of the sidemenu.
        /// </summary>
        private Task ToggleMenuSizeAsync()
        {
            // Unlike ToggleMenuAsync, this always changes state, persists it and updates the value
            // restored on the next move into the Lg band.
            _hasMiniSize = !_hasMiniSize;

            // Persist the current mini size value to be able to restore it after navigation
            _localStorageService.SetValue<bool>(LOCAL_STORAGE_HAS_MINI_SIZE_KEY, _hasMiniSize);
            _hasMiniSizeToRestore = _hasMiniSize;

            UpdateMenuClasses();
            ForceRender();

            // Ensure that the current expanded group is colapsed/expanded correctly
            if (_expandedGroup != null)
            {
                // We must close it in the opposite way
                if (!_isMenuOpen)
                {
                    return _expandedGroup.CloseAsync();
                }
                else
                {
                    return _expandedGroup.OpenAsync();
                }
            }

            return Task.CompletedTask;
        }

        private void UpdateMenuClasses()
        {
            _menuCssClassBuilder.Clear();
            _menuCssClassBuilder.Append("renbetia-elevation-4");

            // Until the configuration is initialized the menu is hidden with a class.
            if (!_applicationConfiguration.IsInitialized)
            {
                _menuCssClassBuilder.Append(" hidden");
            }

            // Example: mini size with the menu open gives "renbetia-elevation-4
            // renbetia-sidenav-layout-menu-collapsed renbetia-sidenav-layout-menu-open"; when not
            // in mini size the open flag has no effect and only the expanded class is added.
            if (_hasMiniSize)
            {
                _menuCssClassBuilder.Append(" renbetia-sidenav-layout-menu-collapsed");

                if (_isMenuOpen)
                {
                    _menuCssClassBuilder.Append(" renbetia-sidenav-layout-menu-open");
                }
            }
            else
            {
                _menuCssClassBuilder.Append(" renbetia-sidenav-layout-menu-expanded");
            }

            _menuCssClass = _menuCssClassBuilder.ToString();
        }

        private void UpdateStyle()
        {
            // Counts the additional menu items plus one for the user entry when present; for
            // example three additional items and a user give 4.
            int totalAdditionalItems = _applicationConfiguration.MenuAdditionalItems.Count;

            if (_applicationConfiguration.MenuUser != null)
            {
                ++totalAdditionalItems;
            }

            _styleBuilder.Clear();

            // Values are exposed as CSS custom properties, so the stylesheet derives widths and
            // item layout from them.
            _styleBuilder.Append($"--renbetia-sidenav-layout-sidenav-width:{NORMAL_MENU_SIZE};");
            _styleBuilder.Append($" --renbetia-sidenav-layout-sidenav-width-mini:{MINI_MENU_SIZE};");
            _styleBuilder.Append($" --renbetia-sidenav-layout-sidenav-additional-items:{totalAdditionalItems};");

            _style = _styleBuilder.ToString();
        }

        private string? GetApplicationLogoUrl()
        {
            if (!_applicationConfiguration.UseDarkTheme)
            {
                return _options.Value.ApplicationLightThemeLogoUrl;
            }
            else
            {
                return _options.Value.ApplicationDarkThemeLogoUrl;
            }
        }

        private string GetProfilePictureUrl()
        {
            // The null-forgiving operator assumes this is only called while a menu user exists; an
            // empty picture URL falls back to a placeholder.
            if (string.IsNullOrEmpty(_applicationConfiguration.MenuUser!.ProfilePictureUrl))
            {
                return ComponentHelper.GetPlaceholderProfilePictureUrl(_applicationConfiguration, _environment);
            }

            return _applicationConfiguration.MenuUser.ProfilePictureUrl;
        }

        private void OnUserDropdownMenuVisibilityChange()
        {
            // Toggles on each call, so it stays correct only if called once on opening and once on
            // closing.
            _userDropdownMenuOpened = !_userDropdownMenuOpened;
        }

        private Task InvokeAdditionalMenuItemActionClick(int additionalMenuItemId,
            AdditionalMenuItemAction additionalMenuItemAction)
        {
            // Combines the item id with the action's id so the handler can tell which action of
            // which item was clicked.
            return OnAdditionalMenuItemActionClick
                .InvokeAsync(new()
                {
                    AdditionalMenuItemId = additionalMenuItemId,
                    ActionId = additionalMenuItemAction.ActionId
                });
        }

        /// <summary>
        /// Animated expand and collapse state for one menu item's children, exposed as a height and
        /// a class that the markup binds to.
        /// </summary>
        private class ExpandableGroup : IDisposable
        {
            /// <summary>
            /// Blocks a second ToggleAsync while an open or close is still running.
            /// </summary>
            private bool _toggleInProgress;

            private readonly int _id;
            private readonly RenbetiaSidenavLayout _parentLayout;
            private readonly IDisposable _menuItemOpenSubscription;

            public ExpandableGroup(int id, RenbetiaSidenavLayout parentLayout)
            {
                _id = id;
                _parentLayout = parentLayout;

                // Collapse this group whenever another menu item gets opened
                _menuItemOpenSubscription = _parentLayout.MenuItemOpened
                    .Where(itemId => itemId != _id)
                    .SubscribeAwait(async (itemId, cancellationToken) => await CloseAsync());
            }

            public bool HasAnActiveChild { get; set; }

            public string ContainerElementId { get; } = ComponentHelper.CreateUniqueId("snle");

            /// <summary>
            /// "0" collapsed, a pixel height during the transition, and "auto" once fully open.
            /// </summary>
            public string BodyHeight { get; private set; } = "0";

            public string BodyClass { get; private set; } = OVERFLOW_HIDDEN_CLASS;

            public bool Collapsed { get; set; } = true;

            public void Dispose()
            {
                GC.SuppressFinalize(this);

                _menuItemOpenSubscription.Dispose();
            }

            public async Task ToggleAsync()
            {
                // On a closed menu below Lg the click never expands the group; at Md it opens the
                // menu instead.
                if (!_parentLayout.IsMenuItemClickable())
                {
                    if (_parentLayout._currentBreakpoint == HexeWindowBreakpoint.Md && !_parentLayout._isMenuOpen)
                    {
                        await _parentLayout.ToggleMenuAsync(true);
                    }

                    return;
                }

                if (_toggleInProgress)
                {
                    return;
                }

                _toggleInProgress = true;

                if (Collapsed)
                {
                    // Recorded before the await so ToggleMenuAsync and ToggleMenuSizeAsync see the
                    // group as expanded right away.
                    _parentLayout._expandedGroup = this;

                    await OpenAsync();
                }
                else
                {
                    _parentLayout._expandedGroup = null;

                    await CloseAsync();
                }

                _toggleInProgress = false;
            }

            public async Task OpenAsync()
            {
                // Returning when already open makes repeated calls from menu toggles harmless.
                if (!Collapsed)
                {
                    return;
                }

                Collapsed = false;

                // Setting the measured scrollHeight in pixels gives the CSS height transition a
                // fixed target, since a transition cannot animate to "auto".
                BodyHeight = $"{HexeJsInterops.Dom.GetPropertyIntValue(ContainerElementId, "scrollHeight")}px";
                BodyClass = OVERFLOW_HIDDEN_CLASS;

                _parentLayout.ForceRender();
                // Published after the state change so every other group collapses at the same time
                // as this one expands.
                _parentLayout.MenuItemOpened.OnNext(_id);

                // Wait for the expand transition to finish
                await Task.Delay(350);

                // Collapsed is checked again because a close may have run during the delay; only a
                // group still open switches to "auto" height and drops the overflow class.
                BodyHeight = Collapsed ? "0" : "auto";
                BodyClass = Collapsed ? OVERFLOW_HIDDEN_CLASS : string.Empty;

                _parentLayout.ForceRender();
            }

            public async Task CloseAsync()
            {
                if (Collapsed)
                {
                    return;
                }

                Collapsed = true;

                // Pins the current height in pixels first, because a transition from "auto" to 0
                // would not animate.
                BodyHeight = $"{HexeJsInterops.Dom.GetPropertyIntValue(ContainerElementId, "scrollHeight")}px";
                BodyClass = OVERFLOW_HIDDEN_CLASS;

                _parentLayout.ForceRender();

                // Let the fixed height get rendered before starting the collapse transition
                await Task.Delay(1);

                BodyHeight = "0";

                _parentLayout.ForceRender();
            }
        }
    }
}
