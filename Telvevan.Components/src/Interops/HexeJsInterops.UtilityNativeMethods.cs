/*
 * Declares the synchronous and promise-based JavaScript functions the utility interop calls, each
 * bound by name to an export of the module named by JsInteropFileName. Every parameter and return
 * value has an explicit marshalling type, so strings and booleans cross the boundary as their
 * JavaScript counterparts.
 */
using System.Runtime.InteropServices.JavaScript;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops {
    public static partial class Utility {
        private static partial class Native {
            [JSImport("updateUrl", JsInteropFileName)]
            internal static partial void UpdateUrl(
                [JSMarshalAs<JSType.String>] string url,
                [JSMarshalAs<JSType.Boolean>] bool replace);
            [JSImport("openWindow", JsInteropFileName)]
            internal static partial void OpenWindow(
                [JSMarshalAs<JSType.String>] string url,
                [JSMarshalAs<JSType.String>] string? target,
                [JSMarshalAs<JSType.Boolean>] bool isPopup);
            [JSImport("revokeObjectUrl", JsInteropFileName)]
            internal static partial void RevokeObjectURL([JSMarshalAs<JSType.String>] string blobUrl);
            /// <summary>
            /// The JavaScript promise is awaited as a Task, and its resolved boolean becomes the
            /// Task's result.
            /// </summary>
            [JSImport("writeToClipboardAsync", JsInteropFileName)]
            [return: JSMarshalAs<JSType.Promise<JSType.Boolean>>]
            internal static partial Task<bool> WriteToClipboardAsync(
                [JSMarshalAs<JSType.String>] string text);
            [JSImport("notifyApplicationConfigurationLoaded", JsInteropFileName)]
            internal static partial void NotifyApplicationConfigurationLoaded();
        }
    }
}
