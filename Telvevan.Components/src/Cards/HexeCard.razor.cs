/*
 * Code-behind parameters for a card component: required child content, an elevation defaulting to
 * 1, an outline flag, and an extra CSS class and inline style. The partial class pairs with its
 * Razor markup.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Cards;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeCard
{
    [Parameter, EditorRequired]
    public RenderFragment ChildContent { get; set; }
    [Parameter]
    public int Elevation { get; set; } = 1;
    [Parameter]
    public bool Outlined { get; set; }
    [Parameter]
    public string Class { get; set; }
    [Parameter]
    public string Style { get; set; }
}
