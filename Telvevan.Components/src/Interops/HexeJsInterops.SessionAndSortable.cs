/*
 * Declares JavaScript imports for two browser-side features, session tracking and sortable
 * containers, all resolved from the module named by MODULE_NAME. Session has only its browser-only
 * Native imports here. Sortable wraps its imports in public methods that check the platform first:
 * off the browser they call ThrowIfNotStubbed and return, so the JavaScript functions are reached
 * only when running in the browser.
 */
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using Telvevan.Components.Annotations;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{

    [HexeInteropBundleType(HexeInteropBundleType.Full)]
    public static partial class Session
    {
        [SupportedOSPlatform("browser")]
        static partial class Native
        {
            /// <summary>
            /// The heartbeat URL is passed to JavaScript as a string.
            /// </summary>
            [JSImport("SessionInterops.initialize", MODULE_NAME)]
            public static partial void Initialize([JSMarshalAs<JSType.String>] string heartbeatUrl);

            /// <summary>
            /// Typed as Task, so callers can await the JavaScript side's asynchronous dispose.
            /// </summary>
            [JSImport("SessionInterops.dispose", MODULE_NAME)]
            public static partial Task DisposeAsync();

            [JSImport("SessionInterops.getDeviceId", MODULE_NAME)]
            public static partial string GetDeviceId();

            /// <summary>
            /// The parameter is nullable, so null can be passed through to JavaScript.
            /// </summary>
            [JSImport("SessionInterops.setCurrentSessionId", MODULE_NAME)]
            public static partial void SetCurrentSessionId([JSMarshalAs<JSType.String>] string? sessionId);

            [JSImport("SessionInterops.getCurrentSessionId", MODULE_NAME)]
            public static partial string? GetCurrentSessionId();

            [JSImport("SessionInterops.getLastSessionId", MODULE_NAME)]
            public static partial string? GetLastSessionId();
        }
    }

    [HexeInteropBundleType(HexeInteropBundleType.Full)]
    public static partial class Sortable
    {
        /// <summary>
        /// Evaluates to "SortableInterops", the prefix for the JSImport names below.
        /// </summary>
        const string NAMESPACE = nameof(Sortable) + "Interops";

        /// <summary>
        /// Initializes the sortable functionality for a specified container element.
        /// </summary>
        public static void Initialize(string containerElementId, object listener)
        {
            // Native is marked browser-only, and this check keeps other hosts from calling into
            // JavaScript.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(Initialize));
                return;
            }

            // The listener is marshalled as JSType.Any and handed to JavaScript as is.
            Native.Initialize(containerElementId, listener);
        }

        public static void Dispose(string containerElementId)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(Dispose));
                return;
            }

            // The container id should match the one given to Initialize.
            Native.Dispose(containerElementId);
        }

        [SupportedOSPlatform("browser")]
        static partial class Native
        {
            /// <summary>
            /// Imports the JavaScript sortable initialization function.
            /// </summary>
            [JSImport($"{NAMESPACE}.initialize", MODULE_NAME)]
            public static partial void Initialize(
                [JSMarshalAs<JSType.String>] string containerElementId,
                [JSMarshalAs<JSType.Any>] object listener
            );

            /// <summary>
            /// Imports the JavaScript sortable dispose function.
            /// </summary>
            [JSImport($"{NAMESPACE}.dispose", MODULE_NAME)]
            public static partial void Dispose([JSMarshalAs<JSType.String>] string containerElementId);
        }
    }
}
