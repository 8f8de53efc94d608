using System.Runtime.InteropServices.JavaScript;

namespace Telvevan.Components.Interops;

/// <summary>
/// Provides interoperability methods for managing datatable components in a Blazor WebAssembly application, 
/// enabling dynamic loading and configuration of datatable resources from JavaScript or TypeScript assets.
/// </summary>
/// <remarks>The HexeJsInterops.Datatable class is intended for use in Blazor WebAssembly scenarios where datatable 
/// components are implemented in standalone JS or TS files. It allows the application to download and load datatable 
/// resources on demand, supporting scenarios such as feature toggling, purging unused resources, or minimizing initial 
/// payload size. This class is typically referenced in the interop.ts file of the library, which defines the associated 
/// TypeScript interop logic. It is only functional in the browser platform and throws an exception on unsupported 
/// platforms.</remarks>
public static partial class HexeJsInterops
{
    /// <summary>
    /// Provides methods for interop between .NET and JavaScript for datatable components, including support for lazy
    /// loading of JavaScript resources in Blazor WebAssembly applications.
    /// </summary>
    /// <para>
    /// This interop class is intended to be referenced in the interop.ts file of the library to enable integration with
    /// the HTML host. It allows datatable components implemented in standalone JS or TS files to be downloaded and
    /// loaded on demand, which is particularly useful for the Blazor WebAssembly implementation. Lazy loading enables
    /// use cases such as deploying to an existing website, dynamically managing resources in response to user
    /// interactions, or minimizing the initial payload size. The interfaces are typically generated and maintained
    /// automatically by a framework and should not be modified directly. For platforms other than the browser platform,
    /// calling methods on this class will throw an exception indicating that the operation is not supported.
    /// </para>
    public static partial class Datatable
    {
        private static partial class Native
        {
            /// <summary>
            /// The import binds to the "dispose" export of the DatatableInterops object in the
            /// module registered under the name "Telvevan.Components", so both strings must match
            /// the script side exactly. The element id is marshalled as a JavaScript string and is
            /// the only key the script side receives to find the table whose resources it should
            /// release.
            /// </summary>
            [JSImport("DatatableInterops.dispose", "Telvevan.Components")]
            public static partial void Dispose([JSMarshalAs<JSType.String>] string datatableElementId);
        }
    }
}
