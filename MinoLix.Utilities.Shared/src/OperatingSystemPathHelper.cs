using System.Diagnostics.CodeAnalysis;

namespace MinoLix.Utilities.Shared;

[PublicAPI]
[SuppressMessage("ReSharper", "RedundantStringInterpolation", Justification = "Uniformity")]
public static class OperatingSystemPathHelper
{
    /// <summary>
    /// Gets the path to application's data directory.<br />
    /// Windows: <c>%ProgramData%\Telvevan\{applicationName}</c><br />
    /// Linux: <c>/var/lib/Telvevan/{applicationName}</c><br />
    /// macOS: <c>/Library/Application Support/Telvevan/{applicationName}</c><br />
    /// </summary>
    public static string GetDataDirectoryPath(string applicationName)
    {
        // A null, empty or whitespace name throws before any platform check.
        ArgumentException.ThrowIfNullOrWhiteSpace(applicationName);
        if (OperatingSystem.IsWindows()) {
            // CommonApplicationData is the machine-wide folder, usually %ProgramData%; the folder
            // added under it is "Telvevan".
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Telvevan", applicationName);
        }

        if (OperatingSystem.IsMacOS()) {
            // This path is rooted and machine-wide, so writing under it may need elevated rights.
            return Path.Combine("/Library/Application Support", $"Telvevan", applicationName);
        }

        if (OperatingSystem.IsLinux()) {
            return Path.Combine("/var/lib", $"Telvevan", applicationName);
        }

        // Any other operating system fails here rather than falling back to a default path.
        throw new PlatformNotSupportedException("Only Windows, Linux, and macOS are supported");
    }
}
