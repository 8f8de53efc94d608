using System.Net;
using Telvevan.Components.Alerts;
using Telvevan.Components.Annotations;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Resources;
using Telvevan.Components.Typography;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Shared
{
    /// <summary>
    /// Represents the content displayed in a dialog when attempting to delete an entity that is referenced by other
    /// entities.
    /// </summary>
    /// <remarks>This dialog content informs users that deletion is not possible due to existing references,
    /// and lists the referencing entities. It is typically used within a confirmation dialog to
    /// prevent accidental deletions and provide clear feedback about dependencies. The component is designed to be
    /// reusable and supports localization.</remarks>
    [OptimizeSetParameters]
    public partial class DeleteEntityReferncesDialogContent : RenbetiaDialogContentComponentBase
    {
        private readonly IStringLocalizer<Translations> _stringLocalizer;

        /// <summary>
        /// The localizer is constructor-injected, so the component must be created with dependency
        /// injection available.
        /// </summary>
        public DeleteEntityReferncesDialogContent(IStringLocalizer<Translations> stringLocalizer)
        {
            _stringLocalizer = stringLocalizer;
        }

        /// <summary>
        /// Gets or sets descriptions of other entities referencing the entity currently being processed.
        /// </summary>
        [Parameter]
        public string[] EntityReferences { get; set; } = [];

        /// <summary>
        /// Gets or sets the description of the entity label.
        /// </summary>
        [Parameter]
        public string EntityDescription { get; set; }

        /// <summary>
        /// Populates top-level dialog CSS class.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();

            // The severity name lower-cased, for example "warning", is used as a CSS class on the
            // whole dialog.
            DialogInstance.AddDialogClass(HexeSeverity.Warning.ToString().ToLowerInvariant());
        }

        /// <summary>
        /// Builds the render tree for the component by appending the content layout.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // description + I18N
            __builder.OpenComponent<HexeText>(0);
            __builder.AddComponentParameter(1, "Class", "mb-8");
            __builder.AddComponentParameter(2, "Type", HexeTextType.Body1);
            __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                // The text is inserted as raw markup, so the description is HTML-encoded first;
                // only the translation's own markup is rendered as HTML.
                __builder2.AddContent(4, (Microsoft.AspNetCore.Components.MarkupString)_stringLocalizer[nameof(Translations.ImpossibleEntityDeletionWarning), WebUtility.HtmlEncode(EntityDescription)].Value);
            }));
            __builder.CloseComponent();

            // render entity references
            foreach (var reference in EntityReferences)
            {
                __builder.OpenComponent<HexeText>(5);
                __builder.AddComponentParameter(6, "Class", "ml-8");
                __builder.AddComponentParameter(7, "Type", HexeTextType.H6);
                __builder.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                {
                    // Added as text content, so reference strings are encoded by the renderer.
                    __builder2.AddContent(9, reference);
                }));
                __builder.CloseComponent();
            }

            // render alert
            __builder.OpenComponent<RenbetiaAlert>(10);
            __builder.AddComponentParameter(11, nameof(RenbetiaAlert.Class), "mt-12");
            __builder.AddComponentParameter(12, nameof(RenbetiaAlert.Severity), HexeSeverity.Info);
            __builder.AddAttribute(13, nameof(RenbetiaAlert.ChildContent), (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(14, _stringLocalizer[nameof(Translations.ImpossibleEntityDeletionWarningPart2)]);
            }));
            __builder.CloseComponent();
        }
    }
}
