using Telvevan.Components.Interops;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Shared
{
    /// <summary>
    /// Defines a base component for Hexe applications, providing common rendering and lifecycle logic.
    /// </summary>
    public abstract class HexeAppBase : ComponentBase
    {
        private bool _isApplicationSplashRemoved;

        /// <summary>
        /// Initializes a new instance of the <see cref="HexeAppBase"/> class.
        /// </summary>
        protected HexeAppBase()
        {    
        }

        /// <summary>
        /// Hides the application splash element by removing it from the DOM with a transition animation.
        /// </summary>
        /// <param name="transitionDuration">The duration, in milliseconds, of the transition effect to apply when hiding the element. Must be non-negative.</param>
        protected void HideApplicationSplashElement(int transitionDuration = 500)
        {
            // The splash can only be removed once per app instance; later calls do nothing.
            if (_isApplicationSplashRemoved) return;
            // The flag is set after the call, so a throwing interop call leaves removal to be
            // retried.
            HexeJsInterops.Dom.FadeOutAndRemoveElement(ElementIdToHide, transitionDuration);
            _isApplicationSplashRemoved = true;
        }

        /// <summary>
        /// Gets or sets the identifier of the HTML element to hide during resource loading.
        /// </summary>
        /// <remarks>The element with this identifier is typically displayed as a splash screen or loading indicator.
        /// Set this property to control which element is hidden when transitioning to the main application content.
        /// The value should match the 'id' attribute of the desired HTML element in the document.</remarks>
        public virtual string ElementIdToHide { get; } = "application-splash";
    }

}
