/*
 * Forwards calls from .NET to JavaScript functions for an image cropper and a data table through
 * JSImport bindings. The public Datatable methods check whether the code is running in a browser
 * before calling the browser-only Native bindings. Outside a browser they pass their own name to
 * ThrowIfNotStubbed and return without calling JavaScript.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.Versioning;
using System.Runtime.InteropServices.JavaScript;
using Telvevan.Components.Annotations;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
    public static partial class Cropper
    {
        private static partial class Native
        {
            /// <summary>
            /// The returned Task completes when the JavaScript promise settles; dataTransferHelper
            /// is passed as an opaque JSType.Any object.
            /// </summary>
            [JSImport("CropperInterops.getCroppedImageAsync", MODULE_NAME)]
            public static partial Task GetCroppedImageAsync(
                [JSMarshalAs<JSType.String>] string imageElementId,
                [JSMarshalAs<JSType.Any>] object dataTransferHelper,
                [JSMarshalAs<JSType.String>] string imageType);
        }
    }

    [HexeInteropBundleTypeAttribute(HexeInteropBundleType.Full)]
    public static partial class Datatable
    {
        /// <summary>
        /// Combined with member names in the JSImport strings, so Initialize binds to
        /// "DatatableInterops.initialize".
        /// </summary>
        private const string NAMESPACE = "DatatableInterops";

        public static void Initialize(string datatableElementId, object datatableComponentRef)
        {
            // Native is marked browser-only, so this check keeps non-browser runs from reaching
            // the JavaScript bindings.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(Initialize));
                return;
            }
            // The component reference is marshalled as JSType.Any, so JavaScript receives it as an
            // opaque handle.
            Native.Initialize(datatableElementId, datatableComponentRef);
        }

        public static void Update(string datatableElementId)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(Update));
                return;
            }
            Native.Update(datatableElementId);
        }

        public static void Dispose(string datatableElementId)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(Dispose));
                return;
            }
            Native.Dispose(datatableElementId);
        }

        [SupportedOSPlatform("browser")]
        private static partial class Native
        {
            // --------------------------------------------------------------
            // Initialize
            // --------------------------------------------------------------
            [JSImport($"{NAMESPACE}.initialize", MODULE_NAME)]
            public static partial void Initialize(
                [JSMarshalAs<JSType.String>] string datatableElementId,
                [JSMarshalAs<JSType.Any>] object datatableComponentRef);

            // --------------------------------------------------------------
            // Update
            // --------------------------------------------------------------
            [JSImport($"{NAMESPACE}.update", MODULE_NAME)]
            public static partial void Update(
                [JSMarshalAs<JSType.String>] string datatableElementId);
        }
    }
}
