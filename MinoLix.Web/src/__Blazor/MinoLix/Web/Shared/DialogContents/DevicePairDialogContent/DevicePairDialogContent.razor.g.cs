#pragma warning disable 1591

namespace __Blazor.MinoLix.Web.Shared.DialogContents.DevicePairDialogContent
{
    #line hidden
    using System;
    using System.Linq;
    using Microsoft.AspNetCore.Components;
#nullable restore
#line (1,2)-(24,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\DialogContents\DevicePairDialogContent\DevicePairDialogContent.razor"
using MinoLix.Common.ViewModels;

#line default
#line hidden
#nullable disable
#nullable restore
#line (25,2)-(41,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\DialogContents\DevicePairDialogContent\DevicePairDialogContent.razor"
using Telvevan.Components.DialogContents;

#line default
#line hidden
#nullable disable
#nullable restore
#line (42,2)-(57,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\DialogContents\DevicePairDialogContent\DevicePairDialogContent.razor"
using Telvevan.Components.Dialogs;

#line default
#line hidden
#nullable disable
#nullable restore
#line (58,2)-(76,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\DialogContents\DevicePairDialogContent\DevicePairDialogContent.razor"
using Telvevan.Components.Forms.Models;

#line default
#line hidden
#nullable disable
#nullable restore
#line (77,2)-(90,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\DialogContents\DevicePairDialogContent\DevicePairDialogContent.razor"
using Telvevan.Components.Services.Http;

#line default
#line hidden
#nullable disable
#nullable restore
#line (91,2)-(107,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\DialogContents\DevicePairDialogContent\DevicePairDialogContent.razor"
using Telvevan.MVVM.Abstractions;

#line default
#line hidden
#nullable disable
#nullable restore
#line (108,2)-(124,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\DialogContents\DevicePairDialogContent\DevicePairDialogContent.razor"
using MinoLix.Common.Enums;

#line default
#line hidden
#nullable disable
#nullable restore
#line (125,2)-(143,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\DialogContents\DevicePairDialogContent\DevicePairDialogContent.razor"
using MinoLix.Common.Localization;

#line default
#line hidden
#nullable disable
#nullable restore
#line (144,2)-(161,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\DialogContents\DevicePairDialogContent\DevicePairDialogContent.razor"
using MinoLix.Common.Shared;

#line default
#line hidden
#nullable disable
#nullable restore
#line (162,2)-(186,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\DialogContents\DevicePairDialogContent\DevicePairDialogContent.razor"
using Microsoft.AspNetCore.Components;

#line default
#line hidden
#nullable disable
#nullable restore
#line (187,2)-(214,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\DialogContents\DevicePairDialogContent\DevicePairDialogContent.razor"
using Microsoft.Extensions.Localization;

#line default
#line hidden
#nullable disable
#nullable restore
#line (215,2)-(234,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\DialogContents\DevicePairDialogContent\DevicePairDialogContent.razor"
using System.ComponentModel.DataAnnotations;

#line default
#line hidden
#nullable disable
    internal static partial class TypeInference
    {
        // Methods to infer the types of component generic type parameters from the actual values
        // of the parameters passed to the component builder methods, so they don't have
        // to be specified explicitly in the source, avoiding long-standing compiler bugs.

        public static void CreateRenbetiaForm_0<T>(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, T __arg0, int __seq1, global::System.String __arg1, int __seq2, global::Microsoft.AspNetCore.Components.RenderFragment __arg2)
        {
            __builder.OpenComponent<global::Telvevan.Components.Forms.RenbetiaForm<T>>(seq);
            __builder.AddComponentParameter(__seq0, "Model", __arg0);
            __builder.AddComponentParameter(__seq1, "Class", __arg1);
            __builder.AddComponentParameter(__seq2, "ChildContent", __arg2);
            __builder.CloseComponent();
        }
    }
}
#pragma warning restore 1591
