/*
 * Holds number decimal and group separators plus date and time format strings; an object
 * initializer must set all four.
 */
namespace MinoLix.Common.ViewModels;

public class ConfigurationFormattingSettingsViewModel
{
    public required string NumberDecimalSeparator { get; set; }
    public required string NumberGroupSeparator { get; set; }
    public required string DateFormat { get; set; }
    public required string TimeFormat { get; set; }
}
