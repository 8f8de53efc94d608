using Telvevan.Components.Services.Sidenav;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Sidenavs
{
    /// <summary>
    /// Represents an instance of a sidenav within the Hexe application.
    /// </summary>
    public abstract class HexeSidenavInstance
    {
        /// <summary>
        /// Gets the unique identifier for the element.
        /// </summary>
        internal string ElementId { get; } = Helpers.ComponentHelper.CreateUniqueId("sdn");

        /// <summary>
        /// Gets or sets the content of the sidenav.
        /// </summary>
        internal RenderFragment RenderContent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the sidenav is open.
        /// </summary>
        internal bool IsOpen { get; set; }

        /// <summary>
        /// Gets the title of the sidenav.
        /// </summary>
        internal string Title { get; private set; }

        /// <summary>
        /// Gets the subtitle for the sidenav.
        /// </summary>
        internal string? Subtitle { get; private set; }

        /// <summary>
        /// Gets the CSS class to be applied to the sidenav.
        /// </summary>
        internal string Class { get; private set; }

        /// <summary>
        /// Gets the width of the sidenav.
        /// </summary>
        internal string Width { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the positive button is hidden.
        /// </summary>
        internal bool IsPositiveButtonHidden { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the positive button is disabled.
        /// </summary>
        internal bool IsPositiveButtonDisabled { get; private set; }

        /// <summary>
        /// Gets the text to be displayed on the positive button.
        /// </summary>
        internal string? PositiveButtonText { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the negative button is hidden.
        /// </summary>
        internal bool IsNegativeButtonHidden { get; private set; }

        /// <summary>
        /// Gets the text displayed on the negative button.
        /// </summary>
        internal string? NegativeButtonText { get; private set; }

        /// <summary>
        /// Gets the result of the sidenav operation.
        /// </summary>
        internal Task<HexeSidenavResultKind> Result => _resultCompletion.Task;

        /// <summary>
        /// Gets or sets the render fragment for additional actions.
        /// </summary>
        /// <remarks>The render fragment typically contains interactive components that trigger actions
        /// such as opening or closing the sidenav. Ensure that the render fragment is properly initialized
        /// before use to avoid null reference exceptions.</remarks>
        internal RenderFragment? RenderAdditionalActionsContent { get; set; }

        /// <summary>
        /// Gets or sets a custom fragment that will be used to render a custom actions area.
        /// </summary>
        internal RenderFragment? RenderCustomActionsContent { get; set; }

        /// <summary>
        /// The service owns removal and rendering; every setter below only mutates state and then
        /// asks it to re-render.
        /// </summary>
        private readonly IHexeSidenavService _sidenavService;
        /// <summary>
        /// Completed exactly once by CloseAsync; callers awaiting Result resume only after the
        /// close has finished.
        /// </summary>
        private readonly TaskCompletionSource<HexeSidenavResultKind> _resultCompletion = new();

        /// <summary>
        /// Initializes a new instance of the HexeSidenavInstance class with the specified sidenav options.
        /// </summary>
        /// <param name="sidenavOptions">The configuration options used to customize the behavior and appearance of the sidenav instance. Cannot be null.</param>
        /// <param name="sidenavService">The sidenav service.</param>
        internal HexeSidenavInstance(RenbetiaSidenavOptions sidenavOptions, IHexeSidenavService sidenavService)
        {
            // Only Width, Class, titles and button settings are copied; the positive button always
            // starts enabled.
            _sidenavService = sidenavService;
            Width = sidenavOptions.Width;
            Class = sidenavOptions.Class;
            Title = sidenavOptions.Title;
            Subtitle = sidenavOptions.Subtitle;
            IsPositiveButtonHidden = sidenavOptions.HidePositiveButton;
            PositiveButtonText = sidenavOptions.PositiveButtonText;
            IsNegativeButtonHidden = sidenavOptions.HideNegativeButton;
            NegativeButtonText = sidenavOptions.NegativeButtonText;
        }

        /// <summary>
        /// Closes the sidenav with the specified result.
        /// </summary>
        /// <param name="result">The result of the sidenav closure.</param>
        /// <param name="skipAnimation">A value indicating whether to skip the closing animation.</param>
        public async Task CloseAsync(HexeSidenavResultKind result, bool skipAnimation = false)
        {
            // The service removes the sidenav before the result is published, so code awaiting
            // Result sees it already gone.
            await _sidenavService.CloseAsync(this, skipAnimation);
            // SetResult throws if already completed, so a second CloseAsync on the same instance
            // fails here after the service has been asked to close again.
            _resultCompletion.SetResult(result);
        }

        /// <summary>
        /// Sets the text displayed on the positive button.
        /// </summary>
        /// <param name="text">The text to display on the positive button. Cannot be null.</param>
        public void SetPositiveButtonText(string text)
        {
            PositiveButtonText = text;
            // Without the render request the new text would only appear on the next unrelated
            // render.
            _sidenavService.RequestRender();
        }

        /// <summary>
        /// Sets whether the positive button is hidden.
        /// </summary>
        /// <param name="isHidden">True to hide the positive button, false to show it.</param>
        public void SetIsPositiveButtonHidden(bool isHidden)
        {
            IsPositiveButtonHidden = isHidden;
            _sidenavService.RequestRender();
        }

        /// <summary>
        /// Sets whether the positive button is enabled or disabled.
        /// </summary>
        /// <param name="enabled">True to enable the positive button; false to disable it.</param>
        public void SetPositiveButtonEnabled(bool enabled)
        {
            // Stored inverted because the button component takes a Disabled flag.
            IsPositiveButtonDisabled = !enabled;
            _sidenavService.RequestRender();
        }

        /// <summary>
        /// Sets the text displayed on the negative button.
        /// </summary>
        /// <param name="text">The text to be shown on the negative button. Cannot be null.</param>
        public void SetNegativeButtonText(string text)
        {
            NegativeButtonText = text;
            _sidenavService.RequestRender();
        }

        /// <summary>
        /// Sets whether the negative button is hidden.
        /// </summary>
        /// <param name="isHidden">True to hide the negative button; otherwise, false.</param>
        public void SetIsNegativeButtonHidden(bool isHidden)
        {
            IsNegativeButtonHidden = isHidden;
            _sidenavService.RequestRender();
        }

        /// <summary>
        /// Sets the CSS classes to be applied to the sidenav content.
        /// </summary>
        /// <param name="classes">A space-separated string of CSS class names to add to the sidenav.</param>
        public void SetClass(string classes)
        {
            // Replaces all previous custom classes rather than appending to them.
            Class = classes;
            _sidenavService.RequestRender();
        }

        /// <summary>
        /// Sets the additional actions content to be rendered in the sidenav.
        /// </summary>
        /// <param name="renderFragment">The render fragment containing the additional content to display.</param>
        public void SetAdditionalActionsContent(RenderFragment renderFragment)
        {
            RenderAdditionalActionsContent = renderFragment;
            _sidenavService.RequestRender();
        }

        /// <summary>
        /// Sets the custom actions content to be rendered in the sidenav.
        /// </summary>
        /// <param name="renderFragment">The render fragment containing the custom content to display.</param>
        public void SetCustomActionsContent(RenderFragment renderFragment)
        {
            // When set, this fragment replaces the positive, negative and additional action
            // buttons entirely.
            RenderCustomActionsContent = renderFragment;
            _sidenavService.RequestRender();
        }
    }

    /// <summary>
    /// Represents a modal instance of a sidenav, containing a specific content component type.
    /// </summary>
    /// <typeparam name="TSidenavContentComponent">The type of the content component for the sidenav.</typeparam>
    public class HexeSidenavInstance<TSidenavContentComponent> : HexeSidenavInstance
    {
        /// <summary>
        /// Gets or sets the instance of the sidenav content component.
        /// </summary>
        internal TSidenavContentComponent? ContentInstance { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HexeSidenavInstance{TSidenavContentComponent}"/> class.
        /// </summary>
        /// <param name="options">The configuration options for the sidenav instance.</param>
        /// <param name="sidenavService">The sidenav service.</param>
        public HexeSidenavInstance(RenbetiaSidenavOptions options, IHexeSidenavService sidenavService) : base(options, sidenavService)
        {
        }
    }
}
