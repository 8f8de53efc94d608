/*
 * Runs the MinoLix utilities commands end to end in temporary folders. The publish test calls
 * Program.Main three times against one feed and one key. It then checks the signed per-RID
 * manifest with the public half of that key, and checks the package hash and the version.json
 * inside the zip. The apply test builds a package with UpdatePackageWriter and applies it through
 * ApplyCommand.Run. It then applies a hand-made archive whose second entry escapes the target
 * folder, to check that a failed apply leaves the install in place.
 */
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json;
using MinoLix.Utilities;
using MinoLix.Utilities.Shared;

namespace MinoLix.Tests.Updates;

public class UtilitiesCommandTests
{
	[Fact]
	public async Task Publish_WritesPackagesAndSignedManifest_KeepsNewest_RefusesOlderVersion()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		string source = Directory.CreateDirectory(Path.Combine(dir, "publish")).FullName;
		// Nothing here creates the feed folder, so the first publish has to create this nested
		// path itself before the reads further down can find files in it.
		string feed = Path.Combine(dir, "devstoreaccount1", "web", "minolix", "releases");
		// One executable script is enough package content; the apply test later checks that the
		// same file comes out with its execute bit set.
		await File.WriteAllTextAsync(Path.Combine(source, "MinoLix.WebServer"), "#!/bin/sh\n");
		// The private key goes to --key as PKCS#8 PEM, and the public key is exported later from
		// this same object to verify the manifest.
		using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
		string keyPath = Path.Combine(dir, "key.pem");
		await File.WriteAllTextAsync(keyPath, key.ExportPkcs8PrivateKeyPem());
		// With --keep 1, only the newest package may stay in the feed after each publish.
		string[] Publish(string version) => ["--publish", "--source", source, "--version", version, "--rid", "linux-x64", "--key", keyPath, "--out", feed, "--keep", "1"];

		// Two ascending versions succeed in turn.
		Assert.Equal(0, await Program.Main(Publish("2026.1.1")));
		Assert.Equal(0, await Program.Main(Publish("2026.1.2")));
		// 2026.1.1.5 sorts below the latest, 2026.1.2, so the command refuses it with exit code 1
		// even though it has four parts.
		Assert.Equal(1, await Program.Main(Publish("2026.1.1.5")));

		// The reader takes the public key as base64 SubjectPublicKeyInfo, not PEM.
		using var reader = SignedManifestReader.CreateFromPublicKey(Convert.ToBase64String(key.ExportSubjectPublicKeyInfo()));
		// The manifest file name carries the RID, so each RID has its own manifest in a shared
		// feed.
		ReadManifestResult result = reader.ReadAndVerify(await File.ReadAllTextAsync(Path.Combine(feed, "manifest-linux-x64.jws")));
		Assert.True(result.IsSuccess, result.FailureReason);
		// Keep 1 also trims the manifest: only the 2026.1.2 release entry is left.
		UpdateManifestRelease release = Assert.Single(result.Manifest!.Releases);
		Assert.Equal(("2026.1.2", "2026.1.2", "MinoLix-2026.1.2-linux-x64.zip"), (result.Manifest.Latest, release.Version, release.PackageRelativeUrl));
		string zip = Path.Combine(feed, release.PackageRelativeUrl);
		// The manifest hash is the lowercase hex SHA-256 of the whole zip file.
		Assert.Equal(Convert.ToHexStringLower(SHA256.HashData(File.ReadAllBytes(zip))), release.Sha256);
		// The package for the older version was deleted from disk, not only left out of the
		// manifest.
		Assert.False(File.Exists(Path.Combine(feed, "MinoLix-2026.1.1-linux-x64.zip")));

		using ZipArchive archive = ZipFile.OpenRead(zip);
		// The package carries a version.json whose version matches the published one.
		await using Stream versionJson = archive.GetEntry("version.json")!.Open();
		Assert.Equal("2026.1.2", JsonSerializer.Deserialize(versionJson, MinoLixVersionFileJsonContext.Default.MinoLixVersionFile)!.Version);
	}

	// ApplyCommand is what Main runs for --apply; Main then restarts the systemd unit it runs in, which a test must not do.
	[Fact]
	public async Task Apply_ReplacesBinKeepsBackup_AndAFailingPackageLeavesBinIntact()
	{
		// Under the install root, bin holds the running install; a successful apply moves the old
		// contents into backup.
		string root = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(root, "bin"));
		await File.WriteAllTextAsync(Path.Combine(root, "bin", "old.txt"), "old");
		string source = Directory.CreateDirectory(Path.Combine(root, "source")).FullName;
		await File.WriteAllTextAsync(Path.Combine(source, "MinoLix.WebServer"), "#!/bin/sh\n");
		string zip = Path.Combine(root, "MinoLix-2026.1.2-linux-x64.zip");
		// No version is passed except in the zip's file name, yet the version.json read below says
		// 2026.1.2, so the version is taken from that name.
		await UpdatePackageWriter.WriteAsync(source, "linux-x64", zip, CancellationToken.None);

		// Exit code 0 means the package replaced bin.
		Assert.Equal(0, ApplyCommand.Run(root, zip));
		Assert.True(File.Exists(Path.Combine(root, "backup", "old.txt")));
		// Zip extraction alone does not restore the execute bit; the apply has to set it on the
		// server binary, so this check only works on Unix.
		Assert.True(File.GetUnixFileMode(Path.Combine(root, "bin", "MinoLix.WebServer")).HasFlag(UnixFileMode.UserExecute));
		MinoLixVersionFile? versionFile = JsonSerializer.Deserialize(File.ReadAllText(Path.Combine(root, "bin", "version.json")), MinoLixVersionFileJsonContext.Default.MinoLixVersionFile);
		Assert.Equal(new MinoLixVersionFile { Version = "2026.1.2", Rid = "linux-x64" }, versionFile);

		// The second entry would land outside staging, so extraction stops after the first one.
		string badZip = Path.Combine(root, "MinoLix-2026.1.3-linux-x64.zip");
		using (ZipArchive archive = ZipFile.Open(badZip, ZipArchiveMode.Create))
		{
			archive.CreateEntry("new.txt");
			archive.CreateEntry("../outside.txt");
		}

		// Exit code 1 means the apply failed; the installed server binary from the first apply
		// must still be in bin.
		Assert.Equal(1, ApplyCommand.Run(root, badZip));
		Assert.True(File.Exists(Path.Combine(root, "bin", "MinoLix.WebServer")));
		// The partly filled staging folder is kept as failed, so new.txt, the entry before the
		// escaping one, is found there, while staging itself is gone.
		Assert.True(File.Exists(Path.Combine(root, "failed", "new.txt")));
		Assert.False(Directory.Exists(Path.Combine(root, "staging")));
	}
}
