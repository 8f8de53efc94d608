using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Sidenavs
{
    /// <summary>
    /// Defines a contract for objects that provide a legend component for use in a help sidenav.
    /// </summary>
    /// <remarks>Implement this interface to supply a custom legend component type that will be displayed in a
    /// help sidenav. This allows for customization of the help content based on the specific context or application
    /// requirements.</remarks>
    public interface IHelpSidenavLegendComponentProvider
    {
        /// <summary>
        /// Gets the type of the component used to display help legend information.
        /// </summary>
        /// <remarks>The returned type typically implements a legend or help display component, allowing
        /// customization of help content in the user interface.</remarks>
        /// <returns>A <see cref="Type"/> object representing the help legend component type.</returns>
        [return: DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
        Type GetHelpLegendComponentType();

        /// <summary>
        /// Gets the parameters to be passed to the help legend component when it is displayed.
        /// </summary>
        /// <remarks>Override this method to provide custom parameters for the help legend component, such
        /// as configuration options or context information. Returning null indicates that no additional parameters are
        /// required.</remarks>
        /// <returns>A dictionary containing key-value pairs that represent the parameters for the help legend component. The keys
        /// should be strings, and the values can be of any type; return null if no additional parameters are
        /// needed.</returns>
        IDictionary<string, object>? GetHelpLegendComponentParameters()
        {
            // Default implementation, so implementers only override it when the legend needs
            // parameters.
            return null;
        }
    }
}
