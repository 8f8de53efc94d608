using System.Collections.Generic;
using Telvevan.Components.Layout;
using Telvevan.MVVM.Abstractions;

namespace Telvevan.Components.Shared;

/// <summary>
/// Configuration of a client admin application
/// </summary>
public interface IAdminClientApplicationConfiguration : IClientApplicationConfiguration, IApplicationConfiguration
{
    /// <summary>
    /// The left side of a admin application that is a navbar containing links to all pages of the application
    /// </summary>
    /// <remarks>
    /// The collection item is usually a record of type <see cref="MenuItem"/>
    /// </remarks>
    List<MenuItem> MenuItems { get; }

    /// <summary>
    /// User badge data
    /// </summary>
    /// <remarks>
    /// Will be displayed at the bottom of <see cref="MenuItems"/> when not <c>null</c>
    /// </remarks>
    MenuUser? MenuUser { get; }

    /// <summary>
    /// A list of additional badges displayed right after <see cref="MenuUser"/>
    /// </summary>
    List<AdditionalMenuItem> MenuAdditionalItems { get; }

    /// <summary>
    /// Switches the application between light and dark theme.
    /// </summary>
    void ToggleDarkMode();
}
