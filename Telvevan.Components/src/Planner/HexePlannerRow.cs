/*
 * Base for every planner row, with a nullable typed identifier, an optional indicator color and
 * group id, plus internal state for hidden, level and order.
 */
using Telvevan.MVVM.Abstractions;

namespace Telvevan.Components.Planner;

public abstract class HexePlannerRow<TRowIdentifier> : IGroupableItem
    where TRowIdentifier : struct
{
    /// <summary>
    /// A fresh Guid is created per instance, so two rows sharing the same RowId still get distinct
    /// values.
    /// </summary>
    internal Guid PlannerRowId { get; } = Guid.NewGuid();
    
    public TRowIdentifier? RowId { get; init; }
    
    public string? IndicatorColor { get; init; }

    public int? GroupId { get; set; }

    internal bool IsHidden { get; set; }

    internal int Level { get; set; }

    internal int Order { get; set; }
}
