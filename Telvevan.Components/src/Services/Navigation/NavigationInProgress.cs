using System.Collections.Generic;
using Telvevan.Components.Routing;

namespace Telvevan.Components.Services.Navigation
{
    /// <summary>
    /// A page open in the navigation list of the layout; the pages opened from it are its children.
    /// </summary>
    public sealed class NavigationInProgress
    {
        internal NavigationInProgress(string title, HexeRouteData routeData, string[] managedServerNotifications, NavigationInProgress? parent)
        {
            Title = title;
            RouteData = routeData;
            ManagedServerNotifications = managedServerNotifications;
            Parent = parent;
        }

        public string Title { get; internal set; }

        public HexeRouteData RouteData { get; internal set; }

        public List<NavigationInProgress> ChildrenNavigations { get; } = [];

        /// <summary>
        /// The server notifications the page handles.
        /// </summary>
        internal string[] ManagedServerNotifications { get; set; }

        internal NavigationInProgress? Parent { get; }
    }
}
