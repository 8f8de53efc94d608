using System.Runtime.InteropServices.JavaScript;
using System.Threading.Tasks;

namespace Telvevan.Components.Interops;

/// <summary>
/// Provides static access to JavaScript interop functions used by Telvevan components.
/// </summary>
public static partial class RenbetiaJsInterops
{
    /// <summary>
    /// JavaScript interop functions for markdown editing and manipulation.
    /// </summary>
    public static partial class Markdown
    {
        /// <summary>
        /// Native JavaScript function bindings for markdown operations.
        /// </summary>
        private static partial class Native
        {
            /// <summary>
            /// Disposes of markdown editor resources.
            /// </summary>
            [JSImport("MarkdownInterops.dispose", "Telvevan.Components")]
            public static partial Task DisposeAsync([JSMarshalAs<JSType.String>] string containerElementId);

            /// <summary>
            /// Gets the current markdown content from the editor.
            /// </summary>
            [JSImport("MarkdownInterops.getMarkdown", "Telvevan.Components")]
            public static partial string GetMarkdown([JSMarshalAs<JSType.String>] string containerElementId);

            /// <summary>
            /// Sets markdown content in the editor.
            /// </summary>
            [JSImport("MarkdownInterops.setMarkdown", "Telvevan.Components")]
            public static partial void SetMarkdown(
                [JSMarshalAs<JSType.String>] string containerElementId,
                [JSMarshalAs<JSType.String>] string markdown);

            /// <summary>
            /// Places an anchor element at the current text selection.
            /// </summary>
            [JSImport("MarkdownInterops.placeAnchorAtSelection", "Telvevan.Components")]
            public static partial void PlaceAnchorAtSelection(
                [JSMarshalAs<JSType.String>] string containerElementId,
                [JSMarshalAs<JSType.String>] string anchorElementId);

            /// <summary>
            /// Removes an anchor element from the markdown editor.
            /// </summary>
            [JSImport("MarkdownInterops.removeAnchor", "Telvevan.Components")]
            public static partial void RemoveAnchor([JSMarshalAs<JSType.String>] string anchorElementId);

            /// <summary>
            /// Checks if the current text selection is within a table element.
            /// </summary>
            [JSImport("MarkdownInterops.isSelectionInTable", "Telvevan.Components")]
            public static partial bool IsSelectionInTable([JSMarshalAs<JSType.String>] string containerElementId);

            /// <summary>
            /// Gets the href of any link in the current text selection.
            /// </summary>
            [JSImport("MarkdownInterops.getLinkHref", "Telvevan.Components")]
            public static partial string GetLinkHref([JSMarshalAs<JSType.String>] string containerElementId);

            /// <summary>
            /// Applies a hyperlink to the current text selection.
            /// </summary>
            [JSImport("MarkdownInterops.applyLink", "Telvevan.Components")]
            public static partial void ApplyLink(
                [JSMarshalAs<JSType.String>] string containerElementId,
                [JSMarshalAs<JSType.String>] string href);

            /// <summary>
            /// Removes the hyperlink from the current text selection.
            /// </summary>
            [JSImport("MarkdownInterops.removeLink", "Telvevan.Components")]
            public static partial void RemoveLink([JSMarshalAs<JSType.String>] string containerElementId);

            /// <summary>
            /// Toggles the container's content-editable attribute.
            /// </summary>
            [JSImport("MarkdownInterops.setEditable", "Telvevan.Components")]
            public static partial void SetEditable(
                [JSMarshalAs<JSType.String>] string containerElementId,
                [JSMarshalAs<JSType.Boolean>] bool editable);
        }
    }
}
