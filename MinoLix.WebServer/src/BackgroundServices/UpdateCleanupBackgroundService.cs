/*
 * Runs the whole cleanup once, synchronously, inside StartAsync, and hands back an already
 * completed task; StopAsync has nothing to stop. The parent of the install bin directory is the
 * shared root: backup, staging, failed and archived-backups are all subdirectories of it, while
 * packages sit in a separately given pending directory. The steps run in a fixed order, so a
 * backup archived on this start is counted when archives are pruned. Each step catches and logs
 * its own exceptions, so one failing step does not stop the later ones. Version numbers come from
 * version.json files read through a source-generated JSON context.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using MinoLix.Utilities.Shared;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace MinoLix.WebServer.BackgroundServices;

/// <summary>
/// Cleans up what an in-place update leaves behind once the application has started: the backup
/// of the previous version is archived, leftover staging and failed directories are deleted, and
/// old archived backups and obsolete pending update packages are pruned.
/// </summary>
internal sealed partial class UpdateCleanupBackgroundService : IHostedService
{
    /// <summary>
    /// Only names ending this way, compared case-insensitively, can be recognised as full packages
    /// with a version.
    /// </summary>
    private const string PACKAGE_EXTENSION = ".zip";
    /// <summary>
    /// Any pending file with this ending is deleted whatever its version, because it is an
    /// unfinished download.
    /// </summary>
    private const string PARTIAL_DOWNLOAD_EXTENSION = ".partial";

    /// <summary>
    /// Install bin directory; its parent holds the update work directories and its version.json
    /// gives the running version.
    /// </summary>
    private readonly string _binDir;
    /// <summary>
    /// Only top-level files here are examined; subdirectories are ignored.
    /// </summary>
    private readonly string _pendingUpdatesDir;
    private readonly ILogger<UpdateCleanupBackgroundService> _logger;

    public UpdateCleanupBackgroundService(string installBinDir, string pendingUpdatesDir, ILogger<UpdateCleanupBackgroundService> logger)
    {
        _binDir = installBinDir;
        _pendingUpdatesDir = pendingUpdatesDir;
        _logger = logger;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        // Trimming comes first because GetDirectoryName("/opt/minolix/bin/") returns
        // "/opt/minolix/bin", while the trimmed "/opt/minolix/bin" gives the wanted parent
        // "/opt/minolix".
        var parent = Path.GetDirectoryName(_binDir.TrimEnd(Path.DirectorySeparatorChar));

        // GetDirectoryName gives null for a root path and an empty string for a bare name such as
        // "bin"; either way no step runs.
        if (string.IsNullOrEmpty(parent))
        {
            Log.LogCannotResolveParent(_logger, _binDir);
            return Task.CompletedTask;
        }

        // Archiving must come before PruneArchivedBackups so the new archive counts toward the two
        // that are kept.
        TryArchiveBackup(parent);
        TryDeleteStaging(parent);
        TryDeleteFailed(parent);
        PruneArchivedBackups(parent);
        PrunePendingUpdates();

        return Task.CompletedTask;
    }

    /// <summary>
    /// StartAsync finishes all the work itself, so no background work is left to cancel.
    /// </summary>
    public Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Renames parent/backup into archived-backups instead of deleting it; if there is no backup it
    /// does nothing, and any error is logged and ends the step.
    /// </summary>
    private void TryArchiveBackup(string parent)
    {
        var backupDir = Path.Combine(parent, "backup");
        if (!Directory.Exists(backupDir))
        {
            return;
        }

        try
        {
            // A missing, unreadable or empty version file does not block archiving; the name then
            // reads "MinoLix-unknown-<timestamp>".
            var version = ReadVersion(backupDir) ?? "unknown";
            var archiveRoot = Path.Combine(parent, "archived-backups");
            // The UTC timestamp to the second keeps names distinct between runs, e.g.
            // "MinoLix-1.4.2-20240101-093000". Two archives in the same second with the same
            // version would collide and the move would throw.
            var destination = Path.Combine(archiveRoot, $"MinoLix-{version}-{DateTime.UtcNow:yyyyMMdd-HHmmss}");

            // Move needs the destination's parent to exist; CreateDirectory does nothing when
            // archived-backups is already there.
            Directory.CreateDirectory(archiveRoot);
            Directory.Move(backupDir, destination);

            Log.LogArchivedBackup(_logger, destination);
        }
        catch (Exception ex)
        {
            Log.LogArchiveBackupFailed(_logger, ex);
        }
    }

    /// <summary>
    /// Removes parent/staging with all its contents; if it is absent the step is skipped, and a
    /// failure is logged rather than thrown.
    /// </summary>
    private void TryDeleteStaging(string parent)
    {
        var stagingDir = Path.Combine(parent, "staging");
        if (!Directory.Exists(stagingDir))
        {
            return;
        }

        try
        {
            Directory.Delete(stagingDir, recursive: true);
            Log.LogDeletedStaging(_logger);
        }
        catch (Exception ex)
        {
            Log.LogDeleteStagingFailed(_logger, ex);
        }
    }

    /// <summary>
    /// Same pattern as TryDeleteStaging, applied to parent/failed.
    /// </summary>
    private void TryDeleteFailed(string parent)
    {
        var failedDir = Path.Combine(parent, "failed");
        if (!Directory.Exists(failedDir))
        {
            return;
        }

        try
        {
            Directory.Delete(failedDir, recursive: true);
            Log.LogDeletedFailed(_logger);
        }
        catch (Exception ex)
        {
            Log.LogDeleteFailedFailed(_logger, ex);
        }
    }

    /// <summary>
    /// Keeps only the two archives with the newest creation times and deletes the others.
    /// </summary>
    private void PruneArchivedBackups(string parent)
    {
        var archiveRoot = Path.Combine(parent, "archived-backups");
        if (!Directory.Exists(archiveRoot))
        {
            return;
        }

        try
        {
            // Sorting is by file-system creation time ascending, not by the timestamp in the name,
            // so the front of the array holds the oldest archives.
            var dirs = Directory.GetDirectories(archiveRoot)
                                .OrderBy(Directory.GetCreationTimeUtc)
                                .ToArray();

            // With five archives, excess is 3 and the three oldest are deleted; with two or fewer
            // nothing is deleted.
            var excess = dirs.Length - 2;
            if (excess <= 0)
            {
                return;
            }

            foreach (var dir in dirs.Take(excess))
            {
                // Each deletion has its own try so one stuck directory does not stop the rest; the
                // outer catch covers listing and sorting.
                try
                {
                    Directory.Delete(dir, recursive: true);
                    Log.LogPrunedArchivedBackup(_logger, dir);
                }
                catch (Exception ex)
                {
                    Log.LogPruneArchivedBackupFailed(_logger, dir, ex);
                }
            }
        }
        catch (Exception ex)
        {
            Log.LogPruneArchivedBackupsFailed(_logger, ex);
        }
    }

    /// <summary>
    /// Deletes package files in the pending updates directory that are now obsolete: every
    /// partial download, and every fully downloaded package at or below the running version.
    /// Packages newer than the running version are kept.
    /// </summary>
    private void PrunePendingUpdates()
    {
        if (!Directory.Exists(_pendingUpdatesDir))
        {
            return;
        }

        try
        {
            // If the running version cannot be read or parsed, runningVersion stays null and no
            // package can be judged obsolete.
            var versionText = ReadVersion(_binDir);
            var runningVersion = versionText is not null && VersionHelper.TryParse(versionText, out var currentVersion) ? currentVersion : null;

            foreach (var path in Directory.EnumerateFiles(_pendingUpdatesDir))
            {
                var fileName = Path.GetFileName(path);

                // Example: with running version 2.1.0, "MinoLix-2.0.5-win.zip" and
                // "MinoLix-2.1.0-win.zip" count as obsolete if they parse as 2.0.5 and 2.1.0,
                // while "MinoLix-2.2.0-win.zip" is kept.
                var obsoletePackage = runningVersion is not null
                                          && TryGetPackageVersion(fileName, out var packageVersion)
                                          && packageVersion <= runningVersion;

                // Files that are neither partial downloads nor obsolete packages, including names
                // that do not match the package pattern, are left untouched.
                if (!fileName.EndsWith(PARTIAL_DOWNLOAD_EXTENSION, StringComparison.OrdinalIgnoreCase) && !obsoletePackage)
                {
                    continue;
                }

                try
                {
                    File.Delete(path);
                    Log.LogDeletedPendingUpdate(_logger, path);
                }
                catch (Exception ex)
                {
                    Log.LogDeletePendingUpdateFailed(_logger, path, ex);
                }
            }
        }
        catch (Exception ex)
        {
            Log.LogPrunePendingUpdatesFailed(_logger, ex);
        }
    }

    /// <summary>
    /// Extracts the version from a package file name following the <c>MinoLix-*</c> pattern.
    /// </summary>
    /// <returns><see langword="true"/> if the file name is a fully downloaded package with a valid version; otherwise <see langword="false"/></returns>
    private static bool TryGetPackageVersion(string fileName, [NotNullWhen(true)] out Version? version)
    {
        // Setting this first means every false return leaves version null, as NotNullWhen(true)
        // promises.
        version = null;

        const string prefix = "MinoLix-";
        if (!fileName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
            || !fileName.EndsWith(PACKAGE_EXTENSION, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        // The slice drops the prefix and ".zip", so "MinoLix-2.1.0-win.zip" becomes "2.1.0-win".
        var withoutExtension = fileName[prefix.Length..^PACKAGE_EXTENSION.Length];

        // Only the first dash ends the version, so "MinoLix-2.1.0-rc1-win.zip" gives
        // "2.1.0-rc1-win" and then the version text "2.1.0".
        var separator = withoutExtension.IndexOf('-');
        // A name needs a non-empty version followed by a dash; "MinoLix-2.1.0.zip" has no dash and
        // is not treated as a package.
        if (separator <= 0)
        {
            return false;
        }

        return VersionHelper.TryParse(withoutExtension[..separator], out version);
    }

    /// <summary>
    /// Returns the non-empty Version string from dir/version.json, or null when the file is absent,
    /// deserialises to null, has an empty version, or cannot be opened or parsed; of these, only
    /// the last case is logged.
    /// </summary>
    private string? ReadVersion(string dir)
    {
        var versionFile = Path.Combine(dir, "version.json");
        if (!File.Exists(versionFile))
        {
            return null;
        }

        try
        {
            using var fs = File.OpenRead(versionFile);
            // Uses source-generated type metadata from MinoLixVersionFileJsonContext instead of
            // reflection-based serialisation.
            var versionFileContent = JsonSerializer.Deserialize(fs, MinoLixVersionFileJsonContext.Default.MinoLixVersionFile);
            return string.IsNullOrEmpty(versionFileContent?.Version) ? null : versionFileContent.Version;
        }
        catch (Exception ex)
        {
            Log.LogVersionFileUnreadable(_logger, versionFile, ex);
            return null;
        }
    }

    private static partial class Log
    {
        /// <summary>
        /// Source-generated logging methods; because the class is static, each call passes the
        /// logger explicitly.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Warning, Message = "Cannot resolve parent directory of '{binDir}', cleanup skipped")]
        public static partial void LogCannotResolveParent(ILogger logger, string binDir);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Could not read version file at '{file}'")]
        public static partial void LogVersionFileUnreadable(ILogger logger, string file, Exception ex);

        [LoggerMessage(Level = LogLevel.Information, Message = "Archived backup directory to '{destination}'")]
        public static partial void LogArchivedBackup(ILogger logger, string destination);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Failed to archive backup directory")]
        public static partial void LogArchiveBackupFailed(ILogger logger, Exception ex);

        [LoggerMessage(Level = LogLevel.Information, Message = "Deleted leftover staging directory")]
        public static partial void LogDeletedStaging(ILogger logger);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Failed to delete staging directory")]
        public static partial void LogDeleteStagingFailed(ILogger logger, Exception ex);

        [LoggerMessage(Level = LogLevel.Information, Message = "Deleted leftover failed directory")]
        public static partial void LogDeletedFailed(ILogger logger);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Failed to delete failed directory")]
        public static partial void LogDeleteFailedFailed(ILogger logger, Exception ex);

        [LoggerMessage(Level = LogLevel.Information, Message = "Pruned old archived backup '{path}'")]
        public static partial void LogPrunedArchivedBackup(ILogger logger, string path);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Failed to prune archived backup '{path}'")]
        public static partial void LogPruneArchivedBackupFailed(ILogger logger, string path, Exception ex);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Failed to enumerate archived backups for pruning")]
        public static partial void LogPruneArchivedBackupsFailed(ILogger logger, Exception ex);

        [LoggerMessage(Level = LogLevel.Information, Message = "Deleted pending update '{path}'")]
        public static partial void LogDeletedPendingUpdate(ILogger logger, string path);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Failed to delete pending update '{path}'")]
        public static partial void LogDeletePendingUpdateFailed(ILogger logger, string path, Exception ex);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Failed to enumerate pending updates for pruning")]
        public static partial void LogPrunePendingUpdatesFailed(ILogger logger, Exception ex);
    }
}
