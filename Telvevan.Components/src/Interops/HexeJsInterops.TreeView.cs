namespace Telvevan.Components.Interops;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;
using Telvevan.Components.Annotations;

/// <summary>
///     Provides functionality to bundle JavaScript files.
/// </summary>
public static partial class HexeJsInterops
{
    [HexeInteropBundleType(HexeInteropBundleType.Full)]
    public static partial class TreeView
    {
        /// <summary>
        /// The script module has to publish ScrollToElement under this prefix with exactly that
        /// member name, because the import name is built from nameof.
        /// </summary>
        const string NAMESPACE = "TreeViewInterops";

        /// <param name="elementId">
        ///     The id of the element given to the scrollable elements.
        /// </param>
        /// <param name="scrollableElementId">
        ///     The id of the scrollable element.
        /// </param>
        public static void ScrollToElement(string elementId, string scrollableElementId, string behavior = "smooth")
        {
            // The guard keeps the browser-only import from being called where no script runtime
            // exists. ThrowIfNotStubbed decides whether that is an error.
            if (!OperatingSystem.IsBrowser())
            {
                // If this does not throw, the scroll is skipped entirely and the method returns
                // normally.
                ThrowIfNotStubbed();
                return;
            }

            // The behavior value is passed straight to the script. The "smooth" default here
            // duplicates the Native default, so the two must be changed together. Native accepts a
            // null scrollableElementId, but this public method declares it non-nullable.
            Native.ScrollToElement(elementId, scrollableElementId, behavior);
        }


        [SupportedOSPlatform("browser")]
        private static partial class Native
        {
            /// <param name="elementId">
            ///     The HTML element id.
            /// </param>
            /// <param name="scrollableElementId">
            ///     The HTML element id of the parent element that is scrollable.
            /// </param>
            /// <param name="behavior">
            ///     The JavaScript scroll behavior.
            /// </param>
            [JSImport(functionName: $"{NAMESPACE}.{nameof(ScrollToElement)}", moduleName: MODULE_NAME)]
            [UnconditionalSuppressMessage(category: "Trimming", checkId: "IL2026:RequiresUnreferencedCode",
                Justification = "The ignored warning has to do with " + nameof(JSHost) + "." +
                                nameof(JSHost.ImportAsync) + "."
            )]
            internal static partial void ScrollToElement
            (
                string elementId,
                string? scrollableElementId,
                string behavior = "smooth"
            );
        }
    }
}
