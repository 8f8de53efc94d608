/*
 * Declares cancellable settings access that returns a Result: reading a settings view model, or
 * setting one setting type to a string value.
 */
using MinoLix.Common.Enums;
using MinoLix.Common.ViewModels;
using Telvevan.Common.Models;

namespace MinoLix.WebServer.Managers.Settings;

public interface ISettingsManager
{
    Task<Result<SettingsViewModel>> GetSettingsAsync(CancellationToken cancellationToken);

    Task<Result> EditSettingAsync(SettingType settingType, string value, CancellationToken cancellationToken);
}
