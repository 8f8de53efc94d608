// The type inference helpers the Razor compiler writes beside the output of a component that
// passes a generic child component its type through a value; HexeForm.razor.g.cs calls these two.
namespace __Blazor.Telvevan.Components.Forms.HexeForm
{
    internal static class TypeInference
    {
        /// <summary>
        /// Opens a CascadingValue of <typeparamref name="TValue"/> with Value and ChildContent.
        /// </summary>
        public static void CreateCascadingValue_0<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, global::Microsoft.AspNetCore.Components.RenderFragment __arg1)
        {
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.CascadingValue<TValue>>(seq);
            __builder.AddComponentParameter(__seq0, "Value", __arg0);
            __builder.AddComponentParameter(__seq1, "ChildContent", __arg1);
            __builder.CloseComponent();
        }

        /// <summary>
        /// Opens a CascadingValue of <typeparamref name="TValue"/> with Name, Value and ChildContent.
        /// </summary>
        public static void CreateCascadingValue_1<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, string __arg0, int __seq1, TValue __arg1, int __seq2, global::Microsoft.AspNetCore.Components.RenderFragment __arg2)
        {
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.CascadingValue<TValue>>(seq);
            __builder.AddComponentParameter(__seq0, "Name", __arg0);
            __builder.AddComponentParameter(__seq1, "Value", __arg1);
            __builder.AddComponentParameter(__seq2, "ChildContent", __arg2);
            __builder.CloseComponent();
        }
    }
}
