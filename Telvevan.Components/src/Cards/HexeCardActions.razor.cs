/*
 * Parameters for a card actions area: required child content plus an optional CSS class and inline
 * style.
 */
using Telvevan.Components.Annotations;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Cards;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeCardActions
{
    [Parameter, EditorRequired]
    public RenderFragment ChildContent { get; set; }
    [Parameter]
    public string Class { get; set; }
    [Parameter]
    public string Style { get; set; }
}
