namespace Telvevan.Components.Planner;

/// <summary>
/// Shared column settings; Width is in the units the planner layout uses and Id identifies the
/// column.
/// </summary>
public abstract record HexePlannerColumnDefinitionBase<TRowIdentifier> where TRowIdentifier : struct
{
    public required int Id { get; init; }
    public required string Title { get; init; }
    public required int Width { get; init; }
    /// <summary>
    /// Locked columns stay in place when the user rearranges columns.
    /// </summary>
    public bool IsLocked { get; init; } = false;
    /// <summary>
    /// Indica si la columna está oculta por defecto
    /// </summary>
    public bool IsDefaultHidden { get; init; } = false;
}
