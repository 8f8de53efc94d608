/*
 * Holds the date, time and number format strings, and Default is one shared instance. Its values
 * are dd-MM-yyyy and HH:mm, a comma decimal separator and a dot group separator, and
 * DateTimeFormat joins them as "dd-MM-yyyy HH:mm".
 */
namespace Telvevan.MVVM.Models
{
    public sealed class FormatSettings
    {
        public static FormatSettings Default { get; } = new FormatSettings();

        public string DateFormat { get; init; } = "dd-MM-yyyy";
        public string TimeFormat { get; init; } = "HH:mm";

        public string NumberDecimalSeparator { get; init; } = ",";
        public string NumberGroupSeparator { get; init; } = ".";
        public string DateTimeFormat => DateFormat + " " + TimeFormat;
    }
}
