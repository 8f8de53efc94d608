using System.Collections.Generic;

namespace Telvevan.Components.Services.Navigation
{
    /// <summary>
    /// The address a page was opened with, the address it was opened from and the values of its
    /// route parameters.
    /// </summary>
    public abstract class NavigationRouteData
    {
        public NavigationUri Uri { get; protected set; } = null!;

        public NavigationUri? CallerUri { get; protected set; }

        public Dictionary<string, object>? ParameterValues { get; protected set; }
    }
}
