/*
 * Binds two JavaScript functions, named by their dotted paths in the "Telvevan.Components" module,
 * to .NET methods through JSImport, which generates the partial bodies; since Native is private
 * and nested, only Utility's code can call them, and only in a browser.
 */
using System.Runtime.Versioning;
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
            /// Bound from the "Telvevan.Components" JavaScript module, which must be imported before
            /// this is called.
            /// </summary>
            [JSImport("UtilityInterops.writeToClipboard", "Telvevan.Components")]
            [SupportedOSPlatform("browser")]
            public static partial Task<bool> WriteToClipboardAsync([JSMarshalAs<JSType.String>] string text);

            /// <summary>
            /// Takes no arguments and returns void, so it only signals the JavaScript side and,
            /// unlike the clipboard write, gives the caller nothing to await.
            /// </summary>
            [JSImport("UtilityInterops.notifyApplicationConfigurationLoaded", "Telvevan.Components")]
            [SupportedOSPlatform("browser")]
            public static partial void NotifyApplicationConfigurationLoaded();
        }
    }
}
