using Microsoft.AspNetCore.Components.Routing;

namespace Telvevan.Components.Services.Navigation
{
    /// <summary>
    /// A location change as <see cref="HexeNavigationService"/> reports it: Blazor's
    /// <see cref="LocationChangedEventArgs"/> plus how the page must join the pages in progress.
    /// </summary>
    public sealed class NavigationChangedEventArgs : LocationChangedEventArgs
    {
        public NavigationChangedEventArgs(string location, bool isNavigationIntercepted, bool isRequiredNewGroup, bool isReplacement)
            : base(location, isNavigationIntercepted)
        {
            IsRequiredNewGroup = isRequiredNewGroup;
            IsReplacement = isReplacement;
        }

        /// <summary>
        /// The page opens a new group of pages instead of joining the one of its parent page.
        /// </summary>
        public bool IsRequiredNewGroup { get; }

        /// <summary>
        /// The page replaces the current one, in the history and in the pages in progress.
        /// </summary>
        public bool IsReplacement { get; }
    }
}
