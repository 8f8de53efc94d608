using System.Text.Json;
using MinoLix.Utilities.Shared;

namespace MinoLix.Utilities;

/// <summary>
/// The publisher's chain of 005: the package (<see cref="UpdatePackageWriter"/>), the manifest with the new release
/// (<see cref="UpdateManifestBuilder"/>) and its signature (<see cref="SignedManifestWriter"/>), written into a feed
/// folder as <c>MinoLix-&lt;version&gt;-&lt;rid&gt;.zip</c> and <c>manifest-&lt;rid&gt;.jws</c>, the names the agent fetches.
/// </summary>
public static class PublishCommand
{
    public static async Task<int> RunAsync(string sourceDir, string version, string rid, string key, string outDir, int releasesToRetain, CancellationToken cancellationToken)
    {
        using SignedManifestWriter writer = SignedManifestWriter.Create(key);
        string manifestPath = Path.Combine(outDir, $"manifest-{rid}.jws");

        // The manifest already published is read back with the same key, so the new one continues its releases.
        UpdateManifest? currentManifest = null;
        if (File.Exists(manifestPath))
        {
            using SignedManifestReader reader = writer.CreateReader();
            ReadManifestResult result = reader.ReadAndVerify(await File.ReadAllTextAsync(manifestPath, cancellationToken));
            if (!result.IsSuccess)
            {
                Console.Error.WriteLine($"The manifest '{manifestPath}' cannot be read: {result.FailureReason}");
                return 1;
            }

            currentManifest = result.Manifest;
        }

        // Checked before the package is written, so a refused release leaves the feed folder as it was.
        if (!UpdateManifestBuilder.TryValidateRelease(currentManifest, version, rid, out string? failureReason))
        {
            Console.Error.WriteLine(failureReason);
            return 1;
        }

        // The package carries bin/version.json, which the agent's cleanup reads as the installed version.
        var versionFile = new MinoLixVersionFile { Version = version, Rid = rid };
        await File.WriteAllBytesAsync(Path.Combine(sourceDir, "version.json"),
            JsonSerializer.SerializeToUtf8Bytes(versionFile, MinoLixVersionFileJsonContext.Default.MinoLixVersionFile), cancellationToken);

        Directory.CreateDirectory(outDir);
        string packageFileName = $"MinoLix-{version}-{rid}.zip";
        (long sizeBytes, string sha256) = await UpdatePackageWriter.WriteAsync(sourceDir, rid, Path.Combine(outDir, packageFileName), cancellationToken);

        var release = new UpdateManifestRelease
        {
            Version = version,
            PublishedAt = DateTimeOffset.UtcNow,
            PackageRelativeUrl = packageFileName,
            SizeBytes = sizeBytes,
            Sha256 = sha256,
        };
        if (!UpdateManifestBuilder.TryAddRelease(currentManifest, release, rid, releasesToRetain, DateTimeOffset.UtcNow,
                out UpdateManifest? manifest, out IReadOnlyList<UpdateManifestRelease> droppedReleases, out failureReason))
        {
            Console.Error.WriteLine(failureReason);
            return 1;
        }

        await File.WriteAllTextAsync(manifestPath, writer.Sign(manifest), cancellationToken);
        Console.WriteLine($"Published '{packageFileName}' ({sizeBytes} bytes, sha256 {sha256}) in '{manifestPath}'");

        // The manifest no longer lists the dropped releases, so their packages leave the feed too.
        foreach (UpdateManifestRelease dropped in droppedReleases)
        {
            File.Delete(Path.Combine(outDir, dropped.PackageRelativeUrl));
            Console.WriteLine($"Dropped release '{dropped.Version}'");
        }

        Console.WriteLine($"Public key (SPKI base64): {writer.PublicKeySpkiBase64}");
        return 0;
    }

    public static int PrintPublicKey(string key)
    {
        using SignedManifestWriter writer = SignedManifestWriter.Create(key);
        Console.WriteLine(writer.PublicKeySpkiBase64);
        return 0;
    }
}
