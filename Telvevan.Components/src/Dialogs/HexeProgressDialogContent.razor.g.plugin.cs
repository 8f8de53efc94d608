#pragma warning disable 1591

namespace Telvevan.Components.Dialogs
{
    using System.Collections.Immutable;
    using System.Net.Http;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Web;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    public partial class HexeProgressDialogContent
    {
    }
}
#pragma warning restore 1591
