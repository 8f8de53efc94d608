namespace Telvevan.Components.HotKeys
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.RenderTree;
    using Telvevan.Components.Services.HotKeys;

    public partial class HexeHotKeysDisplay : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "ul");
            __builder.AddAttribute(1, "class", "hotkeys-display-container " + (Inline ? "inline" : ""));
            foreach (var hotkey in HotKeys)
            {
                __builder.OpenElement(2, "li");
                __builder.AddAttribute(3, "class", "hotkeys-key-container");
                if (hotkey.ModKey != 0)
                {
                    __builder.OpenElement(4, "span");
                    __builder.AddAttribute(5, "class", "hotkeys-key hexe-elevation-1");
                    __builder.AddContent(6, HotKeysKeyHelper.GetModKeyName(hotkey.ModKey));
                    __builder.CloseElement();
                    __builder.AddMarkupContent(7, "\n                ");
                    __builder.AddMarkupContent(8, "<span class=\"hotkeys-separator\">+</span>");
                }
                __builder.OpenElement(9, "span");
                __builder.AddAttribute(10, "class", "hotkeys-key hexe-elevation-1");
                __builder.AddContent(11, HotKeysKeyHelper.GetKeyName(hotkey.Key));
                __builder.CloseElement();
                __builder.AddMarkupContent(12, "\n            ");
                __builder.OpenElement(13, "span");
                __builder.AddAttribute(14, "class", "hotkeys-description");
                __builder.AddContent(15, hotkey.LocalizedDescription);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
    }
}
