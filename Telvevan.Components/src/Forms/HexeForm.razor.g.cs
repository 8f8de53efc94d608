namespace Telvevan.Components.Forms
{
    using System;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.RenderTree;

    public partial class HexeForm<T> : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "form");
            __builder.AddAttribute(1, "style", Style);
            __builder.AddAttribute(2, "class", Class);
            __builder.AddAttribute(3, "onsubmit", Microsoft.AspNetCore.Components.EventCallback.Empty);
            __Blazor.Telvevan.Components.Forms.HexeForm.TypeInference.CreateCascadingValue_0<Microsoft.AspNetCore.Components.Forms.EditContext>(__builder, 4, 5, _editContext, 6, (__builder2) => {
                __Blazor.Telvevan.Components.Forms.HexeForm.TypeInference.CreateCascadingValue_1<System.Nullable<bool>>(__builder2, 7, 8, "IsLoading", 9, IsLoading, 10, (__builder3) => {
                    __builder3.OpenComponent<Telvevan.Components.Forms.RenbetiaValidator>(11);
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(12, "\n\n            ");
                    __builder3.AddContent(13, ChildContent);
                }
                );
            }
            );
            __builder.CloseElement();
        }
    }
}
