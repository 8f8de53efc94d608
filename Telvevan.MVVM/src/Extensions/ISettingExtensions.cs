/*
 * Reads typed values from settings stored as strings: the collection overload finds the setting by
 * its enum type and delegates to the single-setting overload, which converts the string with the
 * shared ISetting conversion options.
 */
using System.Diagnostics.CodeAnalysis;
using Telvevan.Common.Helpers;
using Telvevan.MVVM.Abstractions;

namespace Telvevan.MVVM.Extensions;

public static class ISettingExtensions
{
    /// <summary>
    /// NotNullIfNotNull lets nullable analysis treat the result as non-null when a non-null default
    /// is passed.
    /// </summary>
    [return: NotNullIfNotNull(nameof(defaultValue))]
    public static TSettingValue? GetSettingValue<TSetting, TSettingValue>(this IEnumerable<ISetting<TSetting>> settings,
        TSetting settingType,
        TSettingValue? defaultValue = default)
        where TSetting : Enum
    {
        // Only the first setting of the requested type is read; any later duplicates are ignored.
        var setting = settings.FirstOrDefault(setting => setting.Type.Equals(settingType));

        if (setting is null)
        {
            // A missing setting returns the default without attempting any conversion.
            return defaultValue;
        }

        return setting.GetSettingValue(defaultValue);
    }

    [return: NotNullIfNotNull(nameof(defaultValue))]
    public static TSettingValue? GetSettingValue<TSetting, TSettingValue>(this ISetting<TSetting> setting,
        TSettingValue? defaultValue = default)
        where TSetting : Enum
    {
        var settingValue = ObjectHelper.ConvertFromString<TSettingValue>(setting.Value, ISetting.DefaultSettingObjectConversionOptions);

        // A null conversion result falls back to defaultValue.
        return settingValue is null
            ? defaultValue
            : settingValue;
    }
}
