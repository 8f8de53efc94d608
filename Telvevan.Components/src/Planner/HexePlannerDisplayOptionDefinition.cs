/*
 * One toggleable display option; its id enters the working configuration's active set when
 * IsActiveByDefault is true.
 */
using Telvevan.Components.Shared;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Planner;

public class HexePlannerDisplayOptionDefinition
{
	public required int DisplayOptionId { get; set; }

	public required string Description { get; set; }

	public bool IsActiveByDefault { get; set; }
}
