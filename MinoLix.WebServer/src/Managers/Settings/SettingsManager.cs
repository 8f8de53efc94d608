/*
 * Reads and writes stored settings rows through the database context. GetSettingsAsync loads every
 * row untracked and picks out the access token and maintenance window times into a view model.
 * EditSettingAsync converts the value to a string, then inserts, removes or updates the row of
 * that type, so an empty value deletes the row instead of storing it.
 */
using Telvevan.Common.Extensions;
using Telvevan.Common.Helpers;
using Telvevan.Common.Models;
using Telvevan.Database.Extensions;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Extensions;

using MinoLix.Common.Enums;
using MinoLix.Common.ViewModels;
using MinoLix.WebServer.Database;
using MinoLix.WebServer.Database.Models;

using Microsoft.EntityFrameworkCore;

using System.Runtime.CompilerServices;

namespace MinoLix.WebServer.Managers.Settings;

/// <inheritdoc />
internal class SettingsManager(SyncDbContext context) : ISettingsManager
{
 private readonly SyncDbContext _context = context;

 /// <inheritdoc />
 public async Task<Result<SettingsViewModel>> GetSettingsAsync(CancellationToken cancellationToken)
 {
  // Rows are read untracked because this method never saves them back.
  var settings = await _context.Settings
                               .AsNoTracking()
                               .TagWithSource()
                               .ToListAsync(cancellationToken);

  // All three values come from the one list already in memory, so only one query runs.
  var accessToken = settings.GetSettingValue<MinoLix.Common.Enums.SettingType, String?>(SettingType.AccessToken);
  var windowStart = settings.GetSettingValue<MinoLix.Common.Enums.SettingType, TimeOnly?>(SettingType.UpdateMaintenanceWindowStart);
  var windowEnd = settings.GetSettingValue<MinoLix.Common.Enums.SettingType, TimeOnly?>(SettingType.UpdateMaintenanceWindowEnd);

  return Result.Success(new SettingsViewModel { AccessToken = accessToken,
                                                UpdateMaintenanceWindowStart = windowStart,
                                                UpdateMaintenanceWindowEnd = windowEnd });
 }

 /// <inheritdoc />
 public async Task<Result> EditSettingAsync(SettingType settingType, string? value, CancellationToken cancellationToken)
 {
  // Takes the first row of this type, or null when none exists.
  var setting = await _context.Settings
                              .Where(setting => setting.Type == settingType)
                              .TagWithSource()
                              .FirstOrDefaultAsync(cancellationToken);

  var stringValue = ObjectHelper.ConvertToString(value, ISetting.DefaultSettingObjectConversionOptions);

  // No row and a non-empty value inserts, a row and an empty value removes, a row and a non-empty
  // value overwrites, and no row with an empty value stages nothing.
  if(setting is null && String.IsNullOrEmpty(stringValue) is false)
  {
   setting = new Setting
   {
    Type = settingType,

    Value = stringValue
   };

   _context.Settings.Add(setting);
  }
  else if(setting is not null && String.IsNullOrEmpty(stringValue))
  {
   _context.Settings.Remove(setting);
  }
  else if(setting is not null && String.IsNullOrEmpty(stringValue) is false)
  {
   setting.Value = stringValue;
  }

  // Writes whichever change was staged above.
  await _context.SaveChangesAsync(cancellationToken);

  return Result.Success();
 }
}
