/*
 * Planner column definition whose cell value is computed from the row and planner definition.
 */
namespace Telvevan.Components.Planner;

public record HexePlannerColumnDefinitionDefaultRender<TRowIdentifier> : HexePlannerColumnDefinitionBase<TRowIdentifier> where TRowIdentifier : struct
{
    public required Func<HexePlannerRow<TRowIdentifier>, HexePlannerDefinition, HexePlannerColumnRenderValue> GetRenderContent { get; init; }
}
