#pragma warning disable 1591

namespace MinoLix.Web
{
    #line hidden
    using System;
    using Microsoft.AspNetCore.Components;
#nullable restore
#line (1,2)-(12,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using Telvevan.Components;

#line default
#line hidden
#nullable disable
#nullable restore
#line (13,2)-(34,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using Telvevan.Components.Dialogs;

#line default
#line hidden
#nullable disable
#nullable restore
#line (35,2)-(50,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using Telvevan.Components.Interops;

#line default
#line hidden
#nullable disable
#nullable restore
#line (51,2)-(68,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using Telvevan.Components.Progress;

#line default
#line hidden
#nullable disable
#nullable restore
#line (69,2)-(88,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using Telvevan.Components.Routing;

#line default
#line hidden
#nullable disable
#nullable restore
#line (89,2)-(110,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using Telvevan.Components.Services.Navigation;

#line default
#line hidden
#nullable disable
#nullable restore
#line (111,2)-(129,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using Telvevan.Components.Shared;

#line default
#line hidden
#nullable disable
#nullable restore
#line (130,2)-(146,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using MinoLix.Common.Enums;

#line default
#line hidden
#nullable disable
#nullable restore
#line (147,2)-(166,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using MinoLix.Common.Localization;

#line default
#line hidden
#nullable disable
#nullable restore
#line (167,2)-(184,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using MinoLix.Common.Shared;

#line default
#line hidden
#nullable disable
#nullable restore
#line (185,2)-(201,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using MinoLix.Common.ViewModels;

#line default
#line hidden
#nullable disable
#nullable restore
#line (202,2)-(228,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using MinoLix.Web.Shared.DialogContents;

#line default
#line hidden
#nullable disable
#nullable restore
#line (279,2)-(298,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using Telvevan.Components.Services.Dialog;

#line default
#line hidden
#nullable disable
#nullable restore
#line (299,2)-(314,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using MinoLix.Web.Shared;

#line default
#line hidden
#nullable disable
#nullable restore
#line (315,2)-(339,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using Microsoft.AspNetCore.Components;

#line default
#line hidden
#nullable disable
#nullable restore
#line (340,2)-(360,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using Telvevan.Components.Layout;

#line default
#line hidden
#nullable disable
#nullable restore
#line (361,2)-(388,1) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
using Microsoft.Extensions.Localization;

#line default
#line hidden
#nullable disable
    public partial class App : HexeAppBase
    {
        #pragma warning disable 1998
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<global::Telvevan.Components.ImportTelleVo>(0);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1, "\r\n\r\n");
            __builder.OpenComponent<global::Telvevan.Components.Layout.RenbetiaSidenavLayout>(2);
            __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::Telvevan.Components.Routing.HexeRouter>(4);
                __builder2.AddComponentParameter(5, "OnNavigationStart", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new Action(
#nullable restore
#line (46, 54) - (46, 67) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
OnNavigationStart

#line default
#line hidden
#nullable disable
                    ))));
                __builder2.AddComponentParameter(6, "OnNavigationEnd", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, 
#nullable restore
#line (47, 50) - (47, 61) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
OnNavigationEnd

#line default
#line hidden
#nullable disable
                )));
                __builder2.AddAttribute(7, "Navigating", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(8, "div");
                    __builder3.AddAttribute(9, "class", "navigation-loader ignore-space");
                    __builder3.OpenComponent<global::Telvevan.Components.Progress.HexeProgressLinear>(10);
                    __builder3.AddComponentParameter(11, "IsIndeterminate", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(
#nullable restore
#line (49, 89) - (49, 93) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
true

#line default
#line hidden
#nullable disable
                    ));
                    __builder3.AddComponentParameter(12, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(
#nullable restore
#line (49, 108) - (49, 109) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
4

#line default
#line hidden
#nullable disable
                    ));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                }
                ));
                __builder2.AddAttribute(13, "NotFound", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(14, "p");
                    __builder3.OpenElement(15, "b");
                    __builder3.AddContent(16, 
#nullable restore
#line (54, 29) - (54, 72) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
_stringLocalizer["AppAddressNotFoundExcuse"]

#line default
#line hidden
#nullable disable
                    );
                    __builder3.CloseElement();
                    __builder3.AddContent(17, " ");
                    __builder3.AddContent(18, 
#nullable restore
#line (55, 21) - (55, 64) "E:\Progetti\minolix\MinoLix.Web\Client\Shared\App.razor"
_stringLocalizer["AppAddressNotFoundMessage"]

#line default
#line hidden
#nullable disable
                    );
                    __builder3.CloseElement();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
