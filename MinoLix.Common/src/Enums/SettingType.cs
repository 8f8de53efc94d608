/*
 * Numbers three setting kinds from 1; default zero matches no member.
 */
namespace MinoLix.Common.Enums;

public enum SettingType
{
    AccessToken = 1,
    UpdateMaintenanceWindowStart = 2,
    UpdateMaintenanceWindowEnd = 3,
}
