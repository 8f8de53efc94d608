/*
 * Holds one shared conversion options instance, set to the DateTospaceT date time mode, which
 * GetSettingValue uses for every setting string it converts.
 */
using Telvevan.Common.Enums;
using Telvevan.Common.Helpers;

namespace Telvevan.MVVM.Abstractions;

public interface ISetting
{
    public static ObjectConversionOptions DefaultSettingObjectConversionOptions { get; } = new ObjectConversionOptions()
    {
        DateTimeConversionType = DateTimeObjectConversionModeType.DateTospaceT
    };
}
