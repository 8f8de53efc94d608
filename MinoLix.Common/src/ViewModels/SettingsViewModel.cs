/*
 * Mirrors the three SettingType members by name as nullable properties.
 */
namespace MinoLix.Common.ViewModels;

public class SettingsViewModel
{
    public string? AccessToken { get; set; }

    public TimeOnly? UpdateMaintenanceWindowStart { get; set; }

    public TimeOnly? UpdateMaintenanceWindowEnd { get; set; }
}
