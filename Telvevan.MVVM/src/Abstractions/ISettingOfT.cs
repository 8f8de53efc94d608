/*
 * A setting identified by an enum Type whose Value is kept as a string and converted on read by
 * GetSettingValue.
 */
namespace Telvevan.MVVM.Abstractions;

public interface ISetting<TSetting> : ISetting
    where TSetting : Enum
{
    TSetting Type { get; set; }

    string Value { get; set; }
}
