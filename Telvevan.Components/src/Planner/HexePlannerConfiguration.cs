using Telvevan.Common.Models;
using Telvevan.Components.Components.Planner;

namespace Telvevan.Components.Planner;

/// <summary>
/// Adds context menu definitions that act on items of type TItem.
/// </summary>
public class HexePlannerConfiguration<TRowIdentifier, TItem>
    : HexePlannerConfiguration<TRowIdentifier> where TRowIdentifier : struct
    where TItem : class
{
    /// <summary>
    /// Definiciones de los elementos del menú contextual
    /// </summary>
    public HexePlannerContextMenuItemDefinition<TItem>[] ContextMenuItemDefinitions { get; init; } = [];
}


public class HexePlannerConfiguration<TRowIdentifier> where TRowIdentifier : struct
{
    /// <summary>
    /// Límite de periodo de fechas que podrá mostrar el planificador en por lo menos una vista
    /// </summary>
    public DateRange? PeriodLimit { get; set; }
    /// <summary>
    /// Gestiona el retardo (en milisegundos) en mostrar el tooltip
    /// </summary>
    public int TooltipDelayMilliseconds { get; set; } = 50;
    /// <summary>
    /// Delay in milliseconds before linked items are highlighted; unlike most settings here it can
    /// only be set at initialisation.
    /// </summary>
    public int LinkedHighlightDelayMilliseconds { get; init; } = 1000;
    /// <summary>
    /// Offset en días para mostrar la fecha de hoy
    /// </summary>
    /// <value>(0 por defecto)</value>
    public int TodayDateOffset { get; set; } = 0;
    public HexePlannerLayoutOptions Layout { get; init; } = new();
    public HexePlannerPaletteOptions Palette { get; init; } = new();
    public HexePlannerDragOptions Drag { get; init; } = new();
    public HexePlannerSplitOptions Split { get; init; } = new();
    public HexePlannerPanOptions Pan { get; init; } = new();
    public HexePlannerSelectionOptions<TRowIdentifier> Selection { get; init; } = new();
    /// <summary>
    /// Search text highlights matching items by default.
    /// </summary>
    public HexePlannerSearchTextMode SearchTextMode { get; init; } = HexePlannerSearchTextMode.Items;
    public HexePlannerModeDefinition[] ModeDefinitions { get; init; } = [];
    /// <summary>
    /// Required because the planner cannot lay out rows without a display configuration.
    /// </summary>
    public required HexePlannerDisplayConfiguration<TRowIdentifier> DisplayConfiguration { get; init; }
    /// <summary>
    /// Raised by NotifyChanges; settings changed through setters are not picked up until it is
    /// called.
    /// </summary>
    internal event Action? OnChanges;
    public void NotifyChanges() { OnChanges?.Invoke(); }
}
