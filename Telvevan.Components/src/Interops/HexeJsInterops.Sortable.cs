using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Interops
{
    using System.Runtime.InteropServices.JavaScript;
    using System.Runtime.Versioning;
    using Telvevan.Components.Annotations;

    /// <summary>
    ///     Provides functionality to bundle JavaScript files.
    /// </summary>
    public static partial class HexeJsInterops
    {

        public static partial class Sortable
        {
            [SupportedOSPlatform("browser")]
            private static partial class Native
            {
                /// <param name="containerElementId">
                ///     The ID of the HTML element that contains the sortable elements.
                /// </param>
                [JSImport(functionName: $"{NAMESPACE}.{nameof(Dispose)}", moduleName: MODULE_NAME)]
                [UnconditionalSuppressMessage(category: "Trimming", checkId: "IL2026:RequiresUnreferencedCode",
                    Justification = "The ignored warning has to do with " +
                                    nameof(JSHost) + "." + nameof(JSHost.ImportAsync) + "."
                )]
                internal static partial void Dispose(string containerElementId);
            }
        }
    }
}
