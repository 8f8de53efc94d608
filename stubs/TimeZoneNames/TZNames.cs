// Stands in for the package TimeZoneNames (not served here): TZNames.GetDisplayNameForTimeZone as Telvevan.Common's
// TimeZoneInfoHelper calls it. The localized names come from the CLDR data of the ICU library that .NET itself
// uses for globalization (libicu on Linux, icu.dll on Windows), read through ICU's date formatter: the generic
// zone name ("vvvv") and the exemplar city ("VVV"). Zone ids go from Windows to IANA through TimeZoneConverter.
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using TimeZoneConverter;

namespace TimeZoneNames;

public static unsafe class TZNames
{
    private const int UDAT_PATTERN = -2;

    private static readonly Lazy<(IntPtr Open, IntPtr Format, IntPtr Close)> _icu = new(LoadIcu);

    /// <summary>
    /// The display name of a Windows (or IANA) zone id in the language of <paramref name="languageCode"/>
    /// (e.g. "it-IT"), in the Windows form "(UTC+01:00) Ora dell’Europa centrale (Berlino)".
    /// </summary>
    public static string GetDisplayNameForTimeZone(string timeZoneId, string languageCode)
    {
        var ianaId = TZConvert.TryWindowsToIana(timeZoneId, out var converted) ? converted : timeZoneId;
        var offset = TZConvert.GetTimeZoneInfo(timeZoneId).BaseUtcOffset;
        var prefix = offset == TimeSpan.Zero
            ? "(UTC)"
            : string.Create(CultureInfo.InvariantCulture, $"(UTC{(offset < TimeSpan.Zero ? '-' : '+')}{offset:hh\\:mm})");

        // Etc/ zones have no city and only a specific name ("Coordinated Universal Time", "GMT-11:00").
        string? name;
        if (ianaId.StartsWith("Etc/", StringComparison.Ordinal))
        {
            name = Format(ianaId, languageCode, "zzzz");
        }
        else
        {
            name = Format(ianaId, languageCode, "vvvv");
            var city = Format(ianaId, languageCode, "VVV");
            if (name is not null && !string.IsNullOrEmpty(city) && !name.Contains(city, StringComparison.Ordinal))
                name = $"{name} ({city})";
        }

        // Without ICU (invariant globalization) the platform's own name is all there is.
        return name is null ? TZConvert.GetTimeZoneInfo(timeZoneId).DisplayName : $"{prefix} {name}";
    }

    private static string? Format(string ianaId, string languageCode, string pattern)
    {
        var (open, format, close) = _icu.Value;
        if (open == IntPtr.Zero)
            return null;

        var locale = Encoding.ASCII.GetBytes(languageCode.Replace('-', '_') + "\0");
        var buffer = stackalloc char[256];
        int status = 0, length;
        IntPtr formatter;
        fixed (byte* localePtr = locale)
        fixed (char* zonePtr = ianaId)
        fixed (char* patternPtr = pattern)
        {
            formatter = ((delegate* unmanaged<int, int, byte*, char*, int, char*, int, int*, IntPtr>)open)(
                UDAT_PATTERN, UDAT_PATTERN, localePtr, zonePtr, ianaId.Length, patternPtr, pattern.Length, &status);
        }
        // ICU error codes are positive; negative ones are warnings such as "used fallback data".
        if (status > 0 || formatter == IntPtr.Zero)
            return null;
        try
        {
            length = ((delegate* unmanaged<IntPtr, double, char*, int, IntPtr, int*, int>)format)(
                formatter, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), buffer, 256, IntPtr.Zero, &status);
            return status > 0 ? null : new string(buffer, 0, length);
        }
        finally
        {
            ((delegate* unmanaged<IntPtr, void>)close)(formatter);
        }
    }

    /// <summary>
    /// Finds ICU's i18n library and its udat_* functions, whose names carry the ICU major version as a suffix
    /// on Linux (udat_open_72) and none on Windows.
    /// </summary>
    private static (IntPtr, IntPtr, IntPtr) LoadIcu()
    {
        if (OperatingSystem.IsWindows())
        {
            if (NativeLibrary.TryLoad("icu.dll", out var windowsIcu) && TryGetExports(windowsIcu, "", out var exports))
                return exports;
        }
        else
        {
            for (var version = 90; version >= 50; version--)
            {
                if (NativeLibrary.TryLoad($"libicui18n.so.{version}", out var library) &&
                    (TryGetExports(library, $"_{version}", out var exports) || TryGetExports(library, "", out exports)))
                    return exports;
            }
        }
        return default;
    }

    private static bool TryGetExports(IntPtr library, string suffix, out (IntPtr, IntPtr, IntPtr) exports)
    {
        exports = default;
        if (!NativeLibrary.TryGetExport(library, "udat_open" + suffix, out var open) ||
            !NativeLibrary.TryGetExport(library, "udat_format" + suffix, out var format) ||
            !NativeLibrary.TryGetExport(library, "udat_close" + suffix, out var close))
            return false;
        exports = (open, format, close);
        return true;
    }
}
