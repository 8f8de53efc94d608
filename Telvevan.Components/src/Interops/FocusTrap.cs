/*
 * Wraps two JavaScript functions that start and stop a focus trap on a container element, which is
 * named by its element id. Each public method first checks for a browser runtime. Elsewhere it
 * calls ThrowIfNotStubbed with its own name and returns; in the browser it forwards to the
 * matching JSImport binding in Native.
 */
using System.Runtime.Versioning;
using Telvevan.Components.Annotations;
using System.Runtime.InteropServices.JavaScript;

namespace Telvevan.Components.Interops
{
    public static partial class HexeJsInterops
    {
        [HexeInteropBundleType(HexeInteropBundleType.Core)]
        public static partial class FocusTrap
        {
            /// <summary>
            /// Joined with a function name to form the JavaScript path, for example
            /// FocusTrapInterops.initialize.
            /// </summary>
            private const string NAMESPACE = "FocusTrapInterops";
        
            /// <summary>
            /// This wrapper always passes escapeDeactivates, so callers get false by default even
            /// though Native.Initialize declares true.
            /// </summary>
            public static void Initialize(string containerElementId, bool escapeDeactivates = false) {
                if(!OperatingSystem.IsBrowser()) {
                    ThrowIfNotStubbed(nameof(Initialize));
                    return;
                }
                Native.Initialize(containerElementId, escapeDeactivates);
            }
        
            public static void Dispose(string containerElementId) {
                if(!OperatingSystem.IsBrowser()) {
                    ThrowIfNotStubbed(nameof(Dispose));
                    return;
                }
                Native.Dispose(containerElementId);
            }
        
            [SupportedOSPlatform("browser")]
            static partial class Native
            {
                [JSImport($"{NAMESPACE}.initialize", MODULE_NAME)]
                public static partial void Initialize([JSMarshalAs<JSType.String>] string containerElementId, [JSMarshalAs<JSType.Boolean>] bool escapeDeactivates = true);

                [JSImport($"{NAMESPACE}.dispose", MODULE_NAME)]
                public static partial void Dispose([JSMarshalAs<JSType.String>] string containerElementId);
            }
        }
    }
}
