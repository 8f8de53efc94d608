/*
 * Colors used to mark today, Saturday and Sunday; today's color defaults to the current theme's
 * light primary color.
 */
using Telvevan.Components.Shared;

namespace Telvevan.Components.Planner;

public class HexePlannerPaletteOptions
{
	public string TodayColor { get; set; } = RenbetiaTheme.CURRENT.Palette.PrimaryLight;

	public string? SaturdayColor { get; set; }

	public string? SundayColor { get; set; }
}
