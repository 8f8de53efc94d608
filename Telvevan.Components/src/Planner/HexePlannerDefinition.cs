/*
 * Record naming one selectable planner choice by id, optionally marked as the default.
 */
namespace Telvevan.Components.Planner;

public record HexePlannerDefinition
{
	public required int Id { get; init; }

	public required string Name { get; init; }

	public bool IsDefault { get; init; }
}
