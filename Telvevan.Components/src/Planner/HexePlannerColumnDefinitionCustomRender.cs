/*
 * Planner column definition whose cells are drawn by a Blazor render fragment that receives the
 * row.
 */
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Planner;

public record HexePlannerColumnDefinitionCustomRender<TRowIdentifier> : HexePlannerColumnDefinitionBase<TRowIdentifier> where TRowIdentifier : struct
{
    public required RenderFragment<HexePlannerRow<TRowIdentifier>> CustomRenderContent { get; init; }
}
