using System;
using Telvevan.Common.Models;
using Telvevan.Components.Planner;

namespace Telvevan.Components.Components.Planner;

/// <summary>
/// Row identifiers are value types, so rows can be compared without null checks.
/// </summary>
public class HexePlannerSelectionOptions<TRowIdentifier> where TRowIdentifier : struct
{
    /// <summary>
    /// Allows selection inside the planner.
    /// </summary>
    public bool IsEnabled { get; set; }

    /// <summary>
    /// Allows selection over items. When enabled, items become unclickable while the user can select.
    /// </summary>
    public bool AllowSelectionOverItems { get; set; }

    /// <summary>
    /// Gives the selection a header start position relative to the hovered column.
    /// </summary>
    public bool OffsetSelection { get; set; }
    
    /// <summary>
    /// Used to filter specific rows for selection.
    /// </summary>
    public Func<HexePlannerRow<TRowIdentifier>, bool>? FilterSelection { get; set; }

    /// <summary>
    /// Allows for a fluent change of selection area text.
    /// </summary>
    public Func<DateRange, string>? GetSelectionAreaText { get; set; }
}
