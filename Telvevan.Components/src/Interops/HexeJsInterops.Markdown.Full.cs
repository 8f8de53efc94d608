/*
 * Declares the browser-only JavaScript import for the Full bundle that runs a markdown command,
 * named by key, against a container element id. The payload goes in as a JSON string and the
 * result comes back as a string.
 */
#nullable enable annotations

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;
using Telvevan.Components.Annotations;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
    [HexeInteropBundleType(HexeInteropBundleType.Full)]
    public static partial class Markdown
    {
        [SupportedOSPlatform("browser")]
        private static partial class Native
        {
            [JSImport("MarkdownInterops.runCommand", MODULE_NAME)]
            internal static partial string RunCommand(
                string containerElementId,
                [JSMarshalAs<JSType.String>] string commandKey,
                [JSMarshalAs<JSType.String>] string payloadJson);
        }
    }
}
