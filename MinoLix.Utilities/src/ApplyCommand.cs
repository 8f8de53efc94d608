using System.IO.Compression;
using System.Text.Json;
using MinoLix.Utilities.Shared;

namespace MinoLix.Utilities;

/// <summary>
/// Replaces the agent's <c>bin</c> folder with the content of an update package. The folder names are the ones the
/// agent's <c>UpdateCleanupBackgroundService</c> handles at its next start: it archives <c>backup</c> and deletes
/// <c>staging</c> and <c>failed</c>.
/// </summary>
public static class ApplyCommand
{
    private const string PACKAGE_FILE_PREFIX = "MinoLix-";
    private const string VERSION_FILE_NAME = "version.json";

    public static int Run(string installRoot, string zipPath)
    {
        string binDir = Path.Combine(installRoot, "bin");
        string stagingDir = Path.Combine(installRoot, "staging");
        string backupDir = Path.Combine(installRoot, "backup");
        string failedDir = Path.Combine(installRoot, "failed");

        Console.WriteLine($"Applying '{zipPath}' to '{binDir}'");

        try
        {
            DeleteDirectoryIfExists(stagingDir);
            // On Unix the entries' permission bits (755 for executables, set by UpdatePackageWriter) are restored.
            ZipFile.ExtractToDirectory(zipPath, stagingDir);
            WriteVersionFileIfMissing(stagingDir, zipPath);

            // A backup the cleanup service could not archive is replaced by the version running now.
            DeleteDirectoryIfExists(backupDir);
            Directory.Move(binDir, backupDir);
        }
        catch (Exception ex)
        {
            // bin was not touched yet: only the unpacked attempt is kept aside.
            Console.Error.WriteLine($"Update not applied: {ex.Message}");
            MoveToFailed(stagingDir, failedDir);
            return 1;
        }

        try
        {
            Directory.Move(stagingDir, binDir);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"Update not applied, restoring '{binDir}': {ex.Message}");
            Directory.Move(backupDir, binDir);
            MoveToFailed(stagingDir, failedDir);
            return 1;
        }

        Console.WriteLine($"Update applied; the previous version is in '{backupDir}'");
        return 0;
    }

    /// <summary>
    /// A package published by this program carries <c>version.json</c>; for any other, the version and runtime come
    /// from the package name <c>MinoLix-&lt;version&gt;-&lt;rid&gt;.zip</c> the agent downloads it under.
    /// </summary>
    private static void WriteVersionFileIfMissing(string stagingDir, string zipPath)
    {
        string versionFilePath = Path.Combine(stagingDir, VERSION_FILE_NAME);
        if (File.Exists(versionFilePath))
        {
            return;
        }

        string name = Path.GetFileNameWithoutExtension(zipPath);
        int separator = name.IndexOf('-', PACKAGE_FILE_PREFIX.Length);
        if (!name.StartsWith(PACKAGE_FILE_PREFIX, StringComparison.OrdinalIgnoreCase) || separator < 0)
        {
            throw new InvalidDataException($"The package has no {VERSION_FILE_NAME} and its name '{name}' is not MinoLix-<version>-<rid>");
        }

        var versionFile = new MinoLixVersionFile
        {
            Version = name[PACKAGE_FILE_PREFIX.Length..separator],
            Rid = name[(separator + 1)..],
        };
        File.WriteAllBytes(versionFilePath, JsonSerializer.SerializeToUtf8Bytes(versionFile, MinoLixVersionFileJsonContext.Default.MinoLixVersionFile));
    }

    private static void MoveToFailed(string stagingDir, string failedDir)
    {
        if (!Directory.Exists(stagingDir))
        {
            return;
        }

        DeleteDirectoryIfExists(failedDir);
        Directory.Move(stagingDir, failedDir);
        Console.Error.WriteLine($"The failed attempt is left in '{failedDir}'");
    }

    private static void DeleteDirectoryIfExists(string path)
    {
        if (Directory.Exists(path))
        {
            Directory.Delete(path, recursive: true);
        }
    }
}
