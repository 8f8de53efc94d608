using System.Runtime.Versioning;
using System.Runtime.InteropServices.JavaScript;

namespace Telvevan.Components.Interops
{
    public static partial class HexeJsInterops
    {
        public static partial class FocusTrap
        {
            [SupportedOSPlatform("browser")]
            static partial class Native
            {
                /// <summary>
                /// Imported only for the browser; callers must be browser-only, as this file adds
                /// no OperatingSystem.IsBrowser guard around these calls.
                /// </summary>
                [JSImport($"{NAMESPACE}.initialize", MODULE_NAME)]
                public static partial void Initialize([JSMarshalAs<JSType.String>] string containerElementId, [JSMarshalAs<JSType.Boolean>] bool escapeDeactivates = true);

                /// <summary>
                /// Takes the same container id given to Initialize, which is the only key linking
                /// the two calls.
                /// </summary>
                [JSImport($"{NAMESPACE}.dispose", MODULE_NAME)]
                public static partial void Dispose([JSMarshalAs<JSType.String>] string containerElementId);
            }
        }
    }
}
