/*
 * Holds one stored setting, identified by its SettingType, with the value kept as a string.
 */
using Telvevan.MVVM.Abstractions;
using MinoLix.Common.Enums;

namespace MinoLix.WebServer.Database.Models
{
    public class Setting : ISetting<SettingType>
    {
        public SettingType Type { get; set; }

        public string Value { get; set; }
    }
}
