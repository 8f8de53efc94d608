
namespace MinoLix.WebServer.Managers.Update;

/// <summary>
/// Describes a fully-staged self-update: the version string, the path to the on-disk
/// zip under the pending-updates directory (<c>updates/pending</c> in the data folder), and the size.
/// Held in memory by <see cref="IUpdateService"/>.
/// </summary>
public sealed record UpdateInfo
{

 /// <summary>
 /// Update version (e.g. <c>2026.05.06.5</c>).
 /// </summary>
 public required string Version { get; init; }

 /// <summary>
 /// Absolute path to the staged update zip. Passed verbatim to <c>MinoLix.Utilities.exe --apply --zip</c>
 /// when the apply flow runs.
 /// </summary>
 public required string PackageZipPath { get; init; }

 /// <summary>
 /// Size in bytes of the staged zip.
 /// </summary>
 public required long SizeBytes { get; init; }

 /// <summary>
 /// When this update was downloaded.
 /// </summary>
 public required DateTimeOffset DownloadedAt { get; init; }
}
