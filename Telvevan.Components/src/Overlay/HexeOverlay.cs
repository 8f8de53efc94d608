using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Overlay;

/// <summary>
/// A full-screen backdrop under a dialog, popover or sidenav; a click on it raises OnClick.
/// While not visible it stays in the page without the "visible" class, so it can fade out.
/// </summary>
public class HexeOverlay : ComponentBase
{
    [Parameter]
    public bool IsVisible { get; set; }

    /// <summary>
    /// Catches clicks without darkening the page.
    /// </summary>
    [Parameter]
    public bool IsTransparent { get; set; }

    [Parameter]
    public int? ZIndex { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "hexe-overlay" + (IsTransparent ? " transparent" : null) + (IsVisible ? " visible" : null));
        builder.AddAttribute(2, "style", ZIndex.HasValue ? $"z-index:{ZIndex.Value};" : null);
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create(this, () => OnClick.InvokeAsync()));
        builder.CloseElement();
    }
}
