/*
 * Declares browser interop bindings for .NET code running on WebAssembly: local storage reads and
 * removals, session storage, file downloads, URL changes, opening windows and releasing blob URLs.
 * Each method is a partial stub that the JSImport source generator fills in, marshalling every
 * argument and result across the boundary. Callers pass values straight through, and there is no
 * shared state between the calls.
 */
using System.Runtime.InteropServices.JavaScript;
using System.Threading.Tasks;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
    public static partial class Utility
    {
        private static partial class Native
        {
            /// <summary>
            /// Every other import here names the "Telvevan.Components" module, so that module must
            /// be imported before any of these methods is called.
            /// </summary>
            [JSImport("UtilityInterops.getLocalStorageValue", "Telvevan.Components")]
            public static partial string GetLocalStorageValue(
                [JSMarshalAs<JSType.String>] string propertyName);

            /// <summary>
            /// The key crosses as a JS string and nothing is returned to .NET.
            /// </summary>
            [JSImport("UtilityInterops.removeLocalStorageValue", "Telvevan.Components")]
            public static partial void RemoveLocalStorageValue(
                [JSMarshalAs<JSType.String>] string propertyName);

            /// <summary>
            /// Key and value both cross as JS strings, so other data must be turned into text
            /// before it is stored.
            /// </summary>
            [JSImport("UtilityInterops.setSessionStorageValue", "Telvevan.Components")]
            public static partial void SetSessionStorageValue(
                [JSMarshalAs<JSType.String>] string propertyName,
                [JSMarshalAs<JSType.String>] string value);

            /// <summary>
            /// The JS return value is marshalled back as a .NET string.
            /// </summary>
            [JSImport("UtilityInterops.getSessionStorageValue", "Telvevan.Components")]
            public static partial string GetSessionStorageValue(
                [JSMarshalAs<JSType.String>] string propertyName);

            [JSImport("UtilityInterops.removeSessionStorageValue", "Telvevan.Components")]
            public static partial void RemoveSessionStorageValue(
                [JSMarshalAs<JSType.String>] string propertyName);

            /// <summary>
            /// The JS promise is exposed as a Task that completes when the promise settles and
            /// faults if it rejects. Omitted fileName and headers are passed as null.
            /// </summary>
            [JSImport("UtilityInterops.downloadFileFromUrl", "Telvevan.Components")]
            [return: JSMarshalAs<JSType.Promise<JSType.Void>>]
            public static partial Task DownloadFileFromUrlAsync(
                [JSMarshalAs<JSType.String>] string fileUrl,
                [JSMarshalAs<JSType.String>] string fileName = null,
                [JSMarshalAs<JSType.Array<JSType.String>>] string[] headers = null);

            /// <summary>
            /// When replace is omitted, false is sent.
            /// </summary>
            [JSImport("UtilityInterops.updateUrl", "Telvevan.Components")]
            public static partial void UpdateUrl(
                [JSMarshalAs<JSType.String>] string url,
                [JSMarshalAs<JSType.Boolean>] bool replace = false);

            /// <summary>
            /// "_blank" is the standard browser target for a new browsing context.
            /// </summary>
            [JSImport("UtilityInterops.openWindow", "Telvevan.Components")]
            public static partial void OpenWindow(
                [JSMarshalAs<JSType.String>] string url,
                [JSMarshalAs<JSType.String>] string target = "_blank",
                [JSMarshalAs<JSType.Boolean>] bool isPopup = false);

            /// <summary>
            /// No module is named, so the path resolves from globalThis to the browser's built-in
            /// URL.revokeObjectURL. This call works without the module import the others need.
            /// </summary>
            [JSImport("globalThis.URL.revokeObjectURL")]
            public static partial void RevokeObjectURL(
                [JSMarshalAs<JSType.String>] string blobUrl);
        }
    }
}
