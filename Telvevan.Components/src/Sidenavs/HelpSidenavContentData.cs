using System.Diagnostics.CodeAnalysis;
using Telvevan.Components.Services.HotKeys;

namespace Telvevan.Components.Sidenavs
{
    /// <summary>
    /// Represents data used to provide help content within a sidenav context, including a legend component type and optional hotkeys.
    /// </summary>
    public class HelpSidenavContentData
    {
        /// <summary>
        /// Gets or sets the type of the component that displays a legend for the help content.
        /// </summary>
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
        public Type? LegendComponentType { get; init; }

        /// <summary>
        /// Gets or sets the parameters to pass to the legend component.
        /// </summary>
        /// <remarks>The collection can be used to customize the appearance or behavior of the legend component.
        /// Property names must match those defined on the component type, and values must be of a type compatible with
        /// each property. If null or not set, no additional parameters are passed to the legend component.</remarks>
        public IDictionary<string, object>? LegendComponentParameters { get; init; }

        /// <summary>
        /// Gets or sets the collection of hot keys associated with the help content.
        /// </summary>
        /// <remarks>If no hotkeys are specified, the collection will be empty. Hot keys define keyboard
        /// shortcuts that can be used to trigger specific actions within the help content. Modifying this collection
        /// after initialization is not supported.</remarks>
        public IReadOnlyList<HotKey> HotKeys { get; init; } = [];
    }
}
