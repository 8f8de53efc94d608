/*
 * Exposes the markdown editor's JavaScript module functions to .NET. Each public wrapper first
 * checks OperatingSystem.IsBrowser. In the browser it forwards its arguments unchanged to a
 * matching JSImport binding in Native, resolved as MarkdownInterops.<name> in the
 * Telvevan.Components module. Outside the browser it calls ThrowIfNotStubbed with its own name,
 * and if that call returns, the wrapper returns a neutral value instead of reaching JavaScript.
 * Every call except RemoveAnchor passes the container element id, so the JS side is told which
 * editor each call targets.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Inputs;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
    [HexeInteropBundleType(HexeInteropBundleType.Full)]
    public static partial class Markdown
    {
        // ========================================================
        // Constants
        // ========================================================
        const string NAMESPACE = "MarkdownInterops";

        // ========================================================
        // Managed Wrappers
        // ========================================================

        /// <summary>Initializes the editor bound to the given container element.</summary>
        public static Task InitializeAsync(
            string containerElementId,
            string initialMarkdown,
            HexeMarkdownEditorFeature features,
            bool editable,
            object componentRef)
        {
            // The guard is what lets this method call into Native, which is marked browser-only;
            // calling Native directly here would draw a platform-compatibility warning and fail at
            // run time off the browser.
            if (!OperatingSystem.IsBrowser())
            {
                // The wrapper passes its own name so the helper can tell which entry point was
                // reached without JavaScript.
                ThrowIfNotStubbed(nameof(InitializeAsync));
                // A completed task lets callers that await initialization carry on normally when
                // no JS runtime exists.
                return Task.CompletedTask;
            }

            // The flags enum is cast to its underlying int because the binding marshals it as a JS
            // number; the returned Task finishes when the JS promise settles, so awaiting it waits
            // for the editor to be ready or for its error.
            return Native.InitializeAsync(
                containerElementId,
                initialMarkdown,
                (int)features,
                editable,
                componentRef);
        }

        /// <summary>Disposes the JS state associated with the container.</summary>
        public static Task DisposeAsync(string containerElementId)
        {
            // Same browser guard as InitializeAsync, pairing setup and teardown for the same
            // container id.
            if (!OperatingSystem.IsBrowser())
            {
                // Named so the stub check reports the async disposal entry point rather than a
                // generic one.
                ThrowIfNotStubbed(nameof(DisposeAsync));
                // Teardown becomes a no-op off the browser, so dispose paths can await it
                // unconditionally.
                return Task.CompletedTask;
            }

            // The Task mirrors the JS promise, so awaiting it waits for the JS-side cleanup to
            // finish.
            return Native.DisposeAsync(containerElementId);
        }

        /// <summary>Returns the current markdown of the editor.</summary>
        public static string GetMarkdown(string containerElementId)
        {
            // Read calls go through the same guard, so server-side or test code gets a harmless
            // value instead of a platform failure.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetMarkdown));
                // An empty string stands for "no content" off the browser; callers cannot tell it
                // apart from an editor that is really empty.
                return string.Empty;
            }

            // The string is marshalled back synchronously from the JS return value.
            return Native.GetMarkdown(containerElementId);
        }

        /// <summary>Replaces the editor content with the supplied markdown.</summary>
        public static void SetMarkdown(string containerElementId, string markdown)
        {
            // Writes are skipped entirely off the browser, so nothing is stored on the managed
            // side.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(SetMarkdown));
                return;
            }

            // Replaces the whole document for this container; the markdown string crosses as a JS
            // string.
            Native.SetMarkdown(containerElementId, markdown);
        }

        /// <summary>Places the anchor element at the current selection.</summary>
        public static void PlaceAnchorAtSelection(string containerElementId, string anchorElementId)
        {
            // Anchor placement needs a live DOM selection, so it only makes sense in the browser.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(PlaceAnchorAtSelection));
                return;
            }

            // Both ids are needed: the container supplies the selection, and the anchor id names
            // the element that is positioned at it.
            Native.PlaceAnchorAtSelection(containerElementId, anchorElementId);
        }

        /// <summary>Removes the anchor element placed by <see cref="PlaceAnchorAtSelection"/>.</summary>
        public static void RemoveAnchor(string anchorElementId)
        {
            // Takes only the anchor id, because removal addresses the anchor element and needs no
            // editor.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(RemoveAnchor));
                return;
            }

            // Pairs with PlaceAnchorAtSelection and uses the same anchor id.
            Native.RemoveAnchor(anchorElementId);
        }

        /// <summary>Returns whether the current selection is inside a table.</summary>
        public static bool IsSelectionInTable(string containerElementId)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(IsSelectionInTable));
                // Off the browser, false is returned, so table-specific UI stays hidden.
                return false;
            }

            return Native.IsSelectionInTable(containerElementId);
        }

        /// <summary>Returns the href of the link at the current selection.</summary>
        public static string GetLinkHref(string containerElementId)
        {
            // Off the browser, an empty href means the same as "no link at the selection".
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetLinkHref));
                return string.Empty;
            }

            return Native.GetLinkHref(containerElementId);
        }

        /// <summary>Applies a link with the given href to the current selection.</summary>
        public static void ApplyLink(string containerElementId, string href)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(ApplyLink));
                return;
            }

            // The href passes through as is; this wrapper neither checks nor encodes it.
            Native.ApplyLink(containerElementId, href);
        }

        /// <summary>Removes the link at the current selection.</summary>
        public static void RemoveLink(string containerElementId)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(RemoveLink));
                return;
            }

            // Acts on whatever link the JS side finds at the current selection in this container.
            Native.RemoveLink(containerElementId);
        }

        /// <summary>Sets whether the editor is editable.</summary>
        public static void SetEditable(string containerElementId, bool editable)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(SetEditable));
                return;
            }

            // Toggles editing after initialization, unlike the editable flag passed once to
            // InitializeAsync.
            Native.SetEditable(containerElementId, editable);
        }

        /// <summary>Executes a generic markdown editor command in the browser.</summary>
        public static bool RunCommand(string containerElementId, string commandKey, string? payloadJson = null)
        {
            // The generic dispatcher has the same guard as the specific operations, so new
            // commands need no extra platform code.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(RunCommand));
                // False off the browser, matching a command the JS side did not carry out.
                return false;
            }

            // commandKey picks the JS command; payloadJson may be null, which the default
            // parameter gives for commands that take no payload.
            return Native.RunCommand(containerElementId, commandKey, payloadJson);
        }

        // ========================================================
        // Native JS Bindings
        // ========================================================
        [SupportedOSPlatform("browser")]
        static partial class Native
        {
            // ----------------------------------------------------
            // Initialize / dispose
            // ----------------------------------------------------
            [JSImport($"{NAMESPACE}.initialize", "Telvevan.Components")]
            public static partial Task InitializeAsync(
                [JSMarshalAs<JSType.String>] string containerElementId,
                [JSMarshalAs<JSType.String>] string initialMarkdown,
                [JSMarshalAs<JSType.Number>] int features,
                [JSMarshalAs<JSType.Boolean>] bool editable,
                [JSMarshalAs<JSType.Any>] object componentRef);

            /// <summary>
            /// Returns a Task, so the JS dispose function is expected to return a promise that the
            /// managed DisposeAsync passes on.
            /// </summary>
            [JSImport($"{NAMESPACE}.dispose", "Telvevan.Components")]
            public static partial Task DisposeAsync(
                [JSMarshalAs<JSType.String>] string containerElementId);

            // ----------------------------------------------------
            // Content
            // ----------------------------------------------------
            [JSImport($"{NAMESPACE}.getMarkdown", "Telvevan.Components")]
            public static partial string GetMarkdown(
                [JSMarshalAs<JSType.String>] string containerElementId);

            /// <summary>
            /// Synchronous import: the call returns once the JS function returns.
            /// </summary>
            [JSImport($"{NAMESPACE}.setMarkdown", "Telvevan.Components")]
            public static partial void SetMarkdown(
                [JSMarshalAs<JSType.String>] string containerElementId,
                [JSMarshalAs<JSType.String>] string markdown);

            // ----------------------------------------------------
            // Anchor placement (for popovers)
            // ----------------------------------------------------
            [JSImport($"{NAMESPACE}.placeAnchorAtSelection", "Telvevan.Components")]
            public static partial void PlaceAnchorAtSelection(
                [JSMarshalAs<JSType.String>] string containerElementId,
                [JSMarshalAs<JSType.String>] string anchorElementId);

            /// <summary>
            /// The only binding without a container id.
            /// </summary>
            [JSImport($"{NAMESPACE}.removeAnchor", "Telvevan.Components")]
            public static partial void RemoveAnchor(
                [JSMarshalAs<JSType.String>] string anchorElementId);

            // ----------------------------------------------------
            // Table operations
            // ----------------------------------------------------
            [JSImport($"{NAMESPACE}.isSelectionInTable", "Telvevan.Components")]
            public static partial bool IsSelectionInTable(
                [JSMarshalAs<JSType.String>] string containerElementId);

            // ----------------------------------------------------
            // Link operations
            // ----------------------------------------------------
            [JSImport($"{NAMESPACE}.getLinkHref", "Telvevan.Components")]
            public static partial string GetLinkHref(
                [JSMarshalAs<JSType.String>] string containerElementId);

            /// <summary>
            /// The href is marshalled as a plain JS string.
            /// </summary>
            [JSImport($"{NAMESPACE}.applyLink", "Telvevan.Components")]
            public static partial void ApplyLink(
                [JSMarshalAs<JSType.String>] string containerElementId,
                [JSMarshalAs<JSType.String>] string href);

            /// <summary>
            /// Takes only the container id; the selection inside that container decides which link
            /// is removed.
            /// </summary>
            [JSImport($"{NAMESPACE}.removeLink", "Telvevan.Components")]
            public static partial void RemoveLink(
                [JSMarshalAs<JSType.String>] string containerElementId);

            // ----------------------------------------------------
            // Editable toggle
            // ----------------------------------------------------
            [JSImport($"{NAMESPACE}.setEditable", "Telvevan.Components")]
            public static partial void SetEditable(
                [JSMarshalAs<JSType.String>] string containerElementId,
                [JSMarshalAs<JSType.Boolean>] bool editable);

            // ----------------------------------------------------
            // Generic command dispatcher
            // ----------------------------------------------------
            [JSImport($"{NAMESPACE}.runCommand", "Telvevan.Components")]
            public static partial bool RunCommand(
                [JSMarshalAs<JSType.String>] string containerElementId,
                [JSMarshalAs<JSType.String>] string commandKey,
                [JSMarshalAs<JSType.String>] string? payloadJson);
        }
    }
}
