/*
 * Builds a zip update package from every file under a directory and reports the finished file's
 * size and lowercase hex SHA256, the values an UpdateManifestRelease records. Files are added in a
 * fixed order with paths relative to the source root. For any runtime identifier not starting with
 * "win-", each entry also gets Unix permission bits, chosen by sniffing the file's leading bytes
 * in IsExecutableFileAsync.
 */
using System.IO.Compression;
using System.Security.Cryptography;

namespace MinoLix.Utilities.Shared;

/// <summary>
/// Produces a new update package zip (<see cref="UpdatePackageFileName"/>) from a directory
/// </summary>
public static class UpdatePackageWriter
{
    /// <summary>
    /// The mode is shifted into the upper 16 bits of the zip external attributes, where Unix
    /// permissions are stored.
    /// </summary>
    private const int UNIX_EXECUTABLE_FILE_ATTRIBUTES = 0b111_101_101 << 16; // 755 (octal)
    private const int UNIX_REGULAR_FILE_ATTRIBUTES = 0b110_100_100 << 16; // 644 (octal)
    private static readonly byte[][] EXECUTABLE_FILE_SIGNATURES =
    [
        [0x7F, 0x45, 0x4C, 0x46], // ELF
        [0xFE, 0xED, 0xFA, 0xCE], // Mach-O 32 bit
        [0xFE, 0xED, 0xFA, 0xCF], // Mach-O 64 bit
        [0xCE, 0xFA, 0xED, 0xFE], // Mach-O 32 bit reversed
        [0xCF, 0xFA, 0xED, 0xFE], // Mach-O 64 bit reversed
        [0xCA, 0xFE, 0xBA, 0xBE], // Mach-O universal binary
        [0x23, 0x21],             // Shebang (#!) scripts (sh, bash, python, etc..)
    ];

    public static async Task<(long SizeBytes, string Sha256)> WriteAsync(
        string sourceDirectoryPath,
        string rid,
        string packageFilePath,
        CancellationToken cancellationToken)
    {
        // Case-insensitive, so "WIN-x64" counts as Windows, while "linux-x64" or any other prefix
        // counts as Unix.
        bool isUnixPackage = !rid.StartsWith("win-", StringComparison.OrdinalIgnoreCase);

        await using (FileStream packageStream = File.Create(packageFilePath))
        await using (var archive = new ZipArchive(packageStream, ZipArchiveMode.Create))
        {
            // Ordinal sorting keeps the entry order the same however the file system enumerates
            // files.
            foreach (string filePath in Directory.EnumerateFiles(sourceDirectoryPath, "*", SearchOption.AllDirectories).Order(StringComparer.Ordinal))
            {
                cancellationToken.ThrowIfCancellationRequested();

                // Unix uses forward slashes and not backslashes
                string entryName = Path.GetRelativePath(sourceDirectoryPath, filePath).Replace('\\', '/');
                ZipArchiveEntry entry = await archive.CreateEntryFromFileAsync(filePath, entryName, CompressionLevel.Optimal, cancellationToken);

                if (isUnixPackage)
                {
                    bool isExecutableFile = await IsExecutableFileAsync(filePath, cancellationToken);
                    entry.ExternalAttributes = isExecutableFile ? UNIX_EXECUTABLE_FILE_ATTRIBUTES : UNIX_REGULAR_FILE_ATTRIBUTES;
                }
            }
        }

        // The archive is disposed before this reopen, so its final bytes are on disk and the size
        // and hash describe the complete file.
        await using FileStream readStream = File.OpenRead(packageFilePath);
        byte[] hashBytes = await SHA256.HashDataAsync(readStream, cancellationToken);
        return (readStream.Length, Convert.ToHexStringLower(hashBytes));
    }

    private static async Task<bool> IsExecutableFileAsync(string filePath, CancellationToken cancellationToken)
    {
        byte[] leadingBytes = new byte[4]; // Length of longest byte sequence in EXECUTABLE_FILE_SIGNATURES
        await using FileStream fileStream = File.OpenRead(filePath);
        // A file shorter than four bytes returns a smaller count instead of throwing; the length
        // check below stops zero padding from matching, so a two-byte "#!" file still matches and
        // an empty file never does.
        int readBytesCount = await fileStream.ReadAtLeastAsync(leadingBytes, leadingBytes.Length, throwOnEndOfStream: false, cancellationToken);
        return EXECUTABLE_FILE_SIGNATURES.Any(signature => readBytesCount >= signature.Length
            && leadingBytes.AsSpan(0, signature.Length).SequenceEqual(signature));
    }
}
