using System.Diagnostics.CodeAnalysis;

namespace MinoLix.Utilities.Shared;

public static class VersionHelper
{
    /// <summary>
    /// Compares version <see cref="left"/> to version <see cref="right"/>.<br />
    /// Returns 0 if versions are the same.<br />
    /// Returns -1 if version <see cref="left"/> is older than <see cref="right"/>.<br />
    /// Returns 1 if version <see cref="left"/> is newer than <see cref="right"/>.<br />
    /// </summary>
    public static int Compare(string left, string right)
    {
        // Both inputs must parse strictly, otherwise this throws FormatException instead of
        // returning an ordering.
        if (!TryParse(left, out var leftVersion)) {
            throw new FormatException($"Invalid version string '{left}'");
        }

        if (!TryParse(right, out var rightVersion)) {
            throw new FormatException($"Invalid version string '{right}'");
        }

        // Version.CompareTo returns its own sign value, so this gives -1, 0 or 1 only as far as
        // that call does.
        return leftVersion.CompareTo(rightVersion);
    }

    public static bool TryParse(string input, [NotNullWhen(true)] out Version version)
    {
        if (string.IsNullOrWhiteSpace(input)) {
            version = null!;
            return false;
        }

        // Inputs with fewer than three dotted parts are rejected, so "1.2" fails even though
        // Version.TryParse would accept it.
        if (input.Count(static character => character == '.') < 2) {
            version = null!;
            return false;
        }

        if (!Version.TryParse(input, out version!)) {
            version = null!;
            return false;
        }

        version = new Version(version.Major, version.Minor, version.Build, version.Revision < 0 ? 0 : version.Revision);
        return true;
    }
}
