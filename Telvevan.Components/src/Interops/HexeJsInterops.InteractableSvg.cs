using Telvevan.Components.Annotations;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
    /// <summary>
    /// JS entry points live under the InteractableSvgInterops namespace in the Telvevan.Components
    /// module; renaming NAMESPACE or the module string breaks every import in this class at call
    /// time, not at build.
    /// </summary>
    [HexeInteropBundleType(HexeInteropBundleType.Full)]
    public static partial class InteractableSvg
    {
        // ========================================================
        // Constants
        // ========================================================
        const string NAMESPACE = "InteractableSvgInterops";

        // ========================================================
        // Managed Wrappers
        // ========================================================

        /// <summary>Initializes the JS side for the SVG element.</summary>
        public static void Initialize(
            string interactableSvgElementId,
            string observedParentElementId,
            object interactableSvgComponentRef)
        {
            // The browser check comes first because the Native class is browser-only; calling it
            // elsewhere fails, so non-browser hosts must never reach it.
            if (!OperatingSystem.IsBrowser())
            {
                // Outside the browser the call either throws or, where stubbing is allowed,
                // silently does nothing.
                ThrowIfNotStubbed(nameof(Initialize));
                return;
            }

            // The component reference is passed as JSType.Any so the JS side can keep it and call
            // back into the component.
            Native.Initialize(
                interactableSvgElementId,
                observedParentElementId,
                interactableSvgComponentRef);
        }

        /// <summary>Disposes the JS state for the SVG element.</summary>
        public static void Dispose(string interactableSvgElementId)
        {
            // Same guard as Initialize; dispose must tolerate running outside the browser during
            // teardown.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(Dispose));
                return;
            }

            // The element id must match the one used in Initialize, since the JS state is keyed by
            // it.
            Native.Dispose(interactableSvgElementId);
        }

        // ========================================================
        // Native JS Bindings
        // ========================================================
        [SupportedOSPlatform("browser")]
        static partial class Native
        {
            // ----------------------------------------------------
            // Initialize
            // ----------------------------------------------------
            [JSImport($"{NAMESPACE}.initialize", "Telvevan.Components")]
            public static partial void Initialize(
                [JSMarshalAs<JSType.String>] string interactableSvgElementId,
                [JSMarshalAs<JSType.String>] string observedParentElementId,
                [JSMarshalAs<JSType.Any>] object interactableSvgComponentRef);

            // ----------------------------------------------------
            // Dispose
            // ----------------------------------------------------
            [JSImport($"{NAMESPACE}.dispose", "Telvevan.Components")]
            public static partial void Dispose(
                [JSMarshalAs<JSType.String>] string interactableSvgElementId);
        }
    }
}
