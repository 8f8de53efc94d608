using System.Diagnostics.CodeAnalysis;

namespace MinoLix.Utilities.Shared;

/// <summary>
/// Produces the content of a new <see cref="UpdateManifest"/> for a new release
/// </summary>
public static class UpdateManifestBuilder
{
    /// <summary>
    /// The value of <see cref="UpdateManifest.SchemaVersion"/> that this class currently knows how to produce
    /// </summary>
    public const int SCHEMA_VERSION = 1;

    /// <summary>
    /// Produces the next <see cref="UpdateManifest"/> by prepending the new release to the current
    /// manifest's releases and retaining the most recent <paramref name="releasesToRetain"/>.
    /// Pure logic: doesn't sign/serialize, doesn't deal with files.
    /// Fails when the release is invalid (<see cref="TryValidateRelease"/>).
    /// </summary>
    public static bool TryAddRelease(
        UpdateManifest? currentManifest,
        UpdateManifestRelease release,
        string rid,
        int releasesToRetain,
        DateTimeOffset generatedAt,
        [NotNullWhen(true)] out UpdateManifest? manifest,
        out IReadOnlyList<UpdateManifestRelease> droppedReleases,
        [NotNullWhen(false)] out string? failureReason)
    {
        // At least one release is always kept, so the new release is never dropped from its own
        // manifest.
        ArgumentOutOfRangeException.ThrowIfLessThan(releasesToRetain, 1);

        manifest = null;
        droppedReleases = [];

        if (!TryValidateRelease(currentManifest, release.Version, rid, out failureReason))
        {
            return false;
        }

        // The newest release goes first; for example with 3 existing releases and releasesToRetain
        // 3, the new one plus the first two are kept and the oldest is returned in
        // droppedReleases.
        UpdateManifestRelease[] updatedReleases = [release, .. currentManifest?.Releases ?? []];
        manifest = new UpdateManifest
        {
            SchemaVersion = SCHEMA_VERSION,
            Rid = rid,
            GeneratedAt = generatedAt,
            Latest = release.Version,
            Releases = [.. updatedReleases.Take(releasesToRetain)],
        };
        droppedReleases = [.. updatedReleases.Skip(releasesToRetain)];
        failureReason = null;
        return true;
    }

    /// <summary>
    /// Validation of a new <see cref="UpdateManifestRelease"/> which attempt to
    /// catch as many errors aohead of acctually producing the update package.
    /// </summary>
    public static bool TryValidateRelease(
        UpdateManifest? currentManifest,
        string version,
        string rid,
        [NotNullWhen(false)] out string? failureReason)
    {
        if (!VersionHelper.TryParse(version, out Version? releaseVersion))
        {
            failureReason = $"Invalid release version '{version}', expected 'yyyy.M.d[.r]'";
            return false;
        }

        if (currentManifest is not null)
        {
            // A manifest lists packages for a single runtime identifier, compared
            // case-insensitively, so mixing runtimes is refused.
            if (!string.Equals(currentManifest.Rid, rid, StringComparison.OrdinalIgnoreCase))
            {
                failureReason = $"Current manifest is for runtime '{currentManifest.Rid}' instead of '{rid}'";
                return false;
            }

            // If the current Latest does not parse, the ordering check is skipped and any valid
            // version is accepted.
            if (VersionHelper.TryParse(currentManifest.Latest, out Version? currentVersion)
                && releaseVersion <= currentVersion)
            {
                failureReason = $"Release '{version}' must be newer than the latest published one '{currentManifest.Latest}'";
                return false;
            }
        }

        failureReason = null;
        return true;
    }
}
