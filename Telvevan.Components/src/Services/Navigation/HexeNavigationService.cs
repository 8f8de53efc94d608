using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Options;
using Telvevan.Components.Routing;
using Telvevan.Components.Shared;

namespace Telvevan.Components.Services.Navigation
{
    /// <summary>
    /// Wraps Blazor's <see cref="NavigationManager"/> for the app: it keeps the virtual URL
    /// identifier of the browser tab (the part after <see cref="RenbetiaComponentOptions.VirtualUrlIdentifierChar"/>,
    /// e.g. "home~a1b2c3", given by the server on the first request) on every address it navigates
    /// to, and it keeps the pages in progress that the layout lists, each with the pages opened from it.
    /// </summary>
    public class HexeNavigationService : IDisposable
    {
        private readonly NavigationManager _navigationManager;
        private readonly RenbetiaComponentOptions _options;
        private NavigationUri? _currentUri;
        private string? _virtualUrlIdentifier;
        private NavigationInProgress? _currentNavigation;
        private bool _isReplacementRequested;
        private bool _isReplacement;
        private bool _isInitialized;

        public HexeNavigationService(NavigationManager navigationManager, IOptions<RenbetiaComponentOptions> options)
        {
            _navigationManager = navigationManager;
            _options = options.Value;
            RouteTable = new HexeRouteTable(_options.Routes);
        }

        /// <summary>
        /// Raised after the location changed, before the router shows the page.
        /// </summary>
        public event Action<NavigationChangedEventArgs>? OnNavigationChanged;

        /// <summary>
        /// Raised when a page in progress is replaced by a page at another address.
        /// </summary>
        public event Action<UrlChangedEventArgs>? OnUrlChanged;

        public event Action? OnNavigationsInProgressChanged;

        public HexeRouteTable RouteTable { get; }

        /// <summary>
        /// The groups of pages in progress, in the order they were opened.
        /// </summary>
        public List<NavigationInProgress> NavigationsInProgress { get; } = [];

        public NavigationUri CurrentUri => _currentUri ??= ParseCurrentUri();

        /// <summary>
        /// Starts following the location of the browser.
        /// </summary>
        public void Initialize()
        {
            if (_isInitialized)
                return;

            _isInitialized = true;
            _currentUri = ParseCurrentUri();
            _navigationManager.LocationChanged += NavigationManager_LocationChanged;
        }

        /// <summary>
        /// Splits an address of the app, relative or absolute, keeping its own virtual URL identifier.
        /// </summary>
        public NavigationUri ParseUri(string uri)
        {
            return NavigationUriHelper.ParseUri(_navigationManager.BaseUri, uri, _options.VirtualUrlIdentifierChar);
        }

        /// <summary>
        /// Navigates to an address of the app, with the virtual URL identifier of the tab.
        /// </summary>
        /// <param name="uri">A relative or absolute address; with <paramref name="forceLoad"/> also an address outside the app.</param>
        /// <param name="forceLoad">Loads the address from the server instead of routing it in the app.</param>
        /// <param name="keepQueryString">Adds the query parameters of the current address that the new one lacks.</param>
        /// <param name="exceptParams">Query parameters of the current address that <paramref name="keepQueryString"/> leaves out.</param>
        /// <param name="preventNavigationInProgress">Replaces the current page, in the history and in the pages in progress, instead of opening a new one.</param>
        public void NavigateTo(string uri, bool forceLoad = false, bool keepQueryString = false, IEnumerable<string>? exceptParams = null, bool preventNavigationInProgress = false)
        {
            if (forceLoad && NavigationUriHelper.IsAbsoluteUri(uri) && !uri.StartsWith(_navigationManager.BaseUri.TrimEnd('/'), StringComparison.OrdinalIgnoreCase))
            {
                _navigationManager.NavigateTo(uri, true);
                return;
            }

            var targetUri = NavigationUriHelper.ParseUri(_navigationManager.BaseUri, uri, _options.VirtualUrlIdentifierChar, _virtualUrlIdentifier);
            var address = targetUri.OriginalAbsoluteUri;

            if (keepQueryString && CurrentUri.QueryStringTokens is { Count: > 0 } currentTokens)
            {
                var tokens = targetUri.QueryStringTokens != null ? new Dictionary<string, string>(targetUri.QueryStringTokens) : new Dictionary<string, string>();
                var excludedParams = exceptParams?.ToHashSet() ?? [];

                foreach (var (name, value) in currentTokens)
                {
                    if (!excludedParams.Contains(name))
                        tokens.TryAdd(name, value);
                }

                var indexOfQueryOrHash = address.IndexOfAny(['?', '#']);
                if (indexOfQueryOrHash > -1)
                    address = address[..indexOfQueryOrHash];

                if (tokens.Count > 0)
                    address += "?" + string.Join('&', tokens.Select(token => token.Value is null ? token.Key : $"{token.Key}={token.Value}"));
            }

            _isReplacementRequested = preventNavigationInProgress;
            _navigationManager.NavigateTo(address, forceLoad, preventNavigationInProgress);
        }

        /// <summary>
        /// Loads the current address again from the server, which restarts the app.
        /// </summary>
        public void ReloadCurrentNavigation()
        {
            _navigationManager.NavigateTo(CurrentUri.OriginalAbsoluteUri, true);
        }

        /// <summary>
        /// True when the path of the current address ends with the text, e.g. "new" for "devices/new".
        /// </summary>
        public bool IsUriLocationPathEndsWith(string value)
        {
            return CurrentUri.LocationPath.EndsWith(value, StringComparison.OrdinalIgnoreCase);
        }

        public NavigationInProgress? FindNavigationInProgressByUri(NavigationUri uri)
        {
            return FindNavigationInProgress(NavigationsInProgress, navigation => navigation.RouteData.Uri == uri);
        }

        /// <summary>
        /// Adds the page the router has just opened. After a replacement it takes the place of the
        /// current page; otherwise it joins, as a child, the open page that its parent route template
        /// matches (the current page and its ancestors first), or opens a group of its own.
        /// </summary>
        public void AddNavigationInProgress(string title, string[] managedServerNotifications, HexeRouteData routeData, string? parentUrlTemplate, string originalRelativeUri, bool createNewGroup)
        {
            if (_isReplacement && _currentNavigation != null)
            {
                var oldUri = _currentNavigation.RouteData.Uri;
                _currentNavigation.Title = title;
                _currentNavigation.RouteData = routeData;
                _currentNavigation.ManagedServerNotifications = managedServerNotifications;

                if (oldUri != routeData.Uri)
                    OnUrlChanged?.Invoke(new UrlChangedEventArgs(oldUri, routeData.Uri));
            }
            else
            {
                NavigationInProgress? parent = null;

                if (!createNewGroup && parentUrlTemplate != null)
                {
                    for (var navigation = _currentNavigation; navigation != null && parent == null; navigation = navigation.Parent)
                    {
                        if (IsMatch(parentUrlTemplate, navigation))
                            parent = navigation;
                    }

                    parent ??= FindNavigationInProgress(NavigationsInProgress, navigation => IsMatch(parentUrlTemplate, navigation));
                }

                var navigationInProgress = new NavigationInProgress(title, routeData, managedServerNotifications, parent);

                (parent?.ChildrenNavigations ?? NavigationsInProgress).Add(navigationInProgress);
                _currentNavigation = navigationInProgress;
            }

            OnNavigationsInProgressChanged?.Invoke();
        }

        public void UpdateNavigationInProgressTitle(NavigationUri uri, string title)
        {
            var navigationInProgress = FindNavigationInProgressByUri(uri);

            if (navigationInProgress == null)
                return;

            navigationInProgress.Title = title;
            OnNavigationsInProgressChanged?.Invoke();
        }

        /// <summary>
        /// Removes a page, and the pages opened from it, from the pages in progress. The page is
        /// found by its address, else by the values of its route parameters. When the current page
        /// goes, the app navigates to its parent page, else to the last group left, else to the
        /// fallback route.
        /// </summary>
        /// <param name="preventNavigation">Leaves the current address as it is, even when the current page goes.</param>
        public void RemoveNavigationInProgress(NavigationUri uri, bool preventNavigation, Dictionary<string, object>? parameterValues)
        {
            var navigationInProgress = FindNavigationInProgressByUri(uri);

            if (navigationInProgress == null && parameterValues is { Count: > 0 })
                navigationInProgress = FindNavigationInProgress(NavigationsInProgress, navigation => HaveSameValues(navigation.RouteData.ParameterValues, parameterValues));

            if (navigationInProgress == null)
                return;

            (navigationInProgress.Parent?.ChildrenNavigations ?? NavigationsInProgress).Remove(navigationInProgress);

            var isCurrentRemoved = false;
            for (var navigation = _currentNavigation; navigation != null; navigation = navigation.Parent)
                isCurrentRemoved |= navigation == navigationInProgress;

            if (isCurrentRemoved)
            {
                _currentNavigation = null;

                if (!preventNavigation)
                {
                    var nextNavigation = navigationInProgress.Parent ?? NavigationsInProgress.LastOrDefault();
                    NavigateTo(nextNavigation?.RouteData.Uri.OriginalAbsoluteUri ?? _options.FallbackRoute);
                }
            }

            OnNavigationsInProgressChanged?.Invoke();
        }

        /// <summary>
        /// Removes every page in progress and navigates to the fallback route.
        /// </summary>
        public void RemoveAllNavigationsInProgress()
        {
            NavigationsInProgress.Clear();
            _currentNavigation = null;

            NavigateTo(_options.FallbackRoute);
            OnNavigationsInProgressChanged?.Invoke();
        }

        public void Dispose()
        {
            if (_isInitialized)
                _navigationManager.LocationChanged -= NavigationManager_LocationChanged;

            GC.SuppressFinalize(this);
        }

        private NavigationUri ParseCurrentUri()
        {
            var currentUri = ParseUri(_navigationManager.Uri);
            // The tab keeps the identifier it was first given, also on addresses typed without one.
            _virtualUrlIdentifier ??= currentUri.VirtualUrlIdentifier;

            return currentUri;
        }

        private void NavigationManager_LocationChanged(object? sender, LocationChangedEventArgs args)
        {
            _currentUri = ParseCurrentUri();
            _isReplacement = _isReplacementRequested;
            _isReplacementRequested = false;

            // A page that is already open becomes the current one again. For a new page the current
            // one stays until the router adds the new page, which joins it or replaces it.
            var restoredNavigation = FindNavigationInProgressByUri(_currentUri);
            if (restoredNavigation != null)
                _currentNavigation = restoredNavigation;

            // A link clicked in a page opens a group of its own; navigations by code stay in the
            // group of the page they come from.
            OnNavigationChanged?.Invoke(new NavigationChangedEventArgs(args.Location, args.IsNavigationIntercepted, args.IsNavigationIntercepted, _isReplacement));
        }

        private static bool IsMatch(string urlTemplate, NavigationInProgress navigationInProgress)
        {
            return HexeRouteTable.TryMatch(urlTemplate, navigationInProgress.RouteData.Uri.Segments, out _);
        }

        private static bool HaveSameValues(Dictionary<string, object>? values, Dictionary<string, object> otherValues)
        {
            return values != null && values.Count == otherValues.Count
                && values.All(value => otherValues.TryGetValue(value.Key, out var otherValue) && Equals(value.Value, otherValue));
        }

        private static NavigationInProgress? FindNavigationInProgress(List<NavigationInProgress> navigations, Func<NavigationInProgress, bool> predicate)
        {
            // The last opened match wins, children before their parent.
            for (int i = navigations.Count - 1; i >= 0; i--)
            {
                var found = FindNavigationInProgress(navigations[i].ChildrenNavigations, predicate);

                if (found != null)
                    return found;

                if (predicate(navigations[i]))
                    return navigations[i];
            }

            return null;
        }
    }
}
