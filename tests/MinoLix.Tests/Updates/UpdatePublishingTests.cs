using System.IO.Compression;
using System.Security.Cryptography;
using MinoLix.Utilities.Shared;

namespace MinoLix.Tests.Updates;

public class UpdatePublishingTests
{
	/// <summary>
	/// Size and hash are fixed values here. The end-to-end test swaps in the written package's real
	/// values through a with expression.
	/// </summary>
	private static UpdateManifestRelease Release(string version) => new()
	{
		Version = version,
		PublishedAt = DateTimeOffset.UnixEpoch,
		PackageRelativeUrl = $"MinoLix-{version}-linux-x64.zip",
		SizeBytes = 1,
		Sha256 = "00",
	};

	/// <summary>
	/// Each call makes a new P-256 key pair, so two writers never share a key. The P-384 case below
	/// shows that only P-256 is accepted.
	/// </summary>
	private static string NewPkcs8KeyBase64()
	{
		using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
		return Convert.ToBase64String(key.ExportPkcs8PrivateKey());
	}

	[Fact]
	public async Task Publish_WritesPackage_AddsRelease_SignsManifestThatVerifies()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		string source = Directory.CreateDirectory(Path.Combine(dir, "bin")).FullName;
		await File.WriteAllTextAsync(Path.Combine(source, "run.sh"), "#!/bin/sh\n");
		await File.WriteAllTextAsync(Path.Combine(source, "version.json"), "{}");
		string zip = Path.Combine(dir, "MinoLix-2025.6.1-linux-x64.zip");

		var (size, sha256) = await UpdatePackageWriter.WriteAsync(source, "linux-x64", zip, CancellationToken.None);
		Assert.Equal(new FileInfo(zip).Length, size);
		Assert.Equal(Convert.ToHexStringLower(SHA256.HashData(File.ReadAllBytes(zip))), sha256);
		using (ZipArchive archive = ZipFile.OpenRead(zip))
		{
			// A zip entry keeps its Unix mode in the upper 16 bits of ExternalAttributes: 755 for
			// the script and 644 for version.json.
			Assert.Equal(0b111_101_101 << 16, archive.GetEntry("run.sh")!.ExternalAttributes);
			Assert.Equal(0b110_100_100 << 16, archive.GetEntry("version.json")!.ExternalAttributes);
		}

		var release = Release("2025.6.1") with { SizeBytes = size, Sha256 = sha256 };
		// A null current manifest starts a new one, with this release as Latest.
		Assert.True(UpdateManifestBuilder.TryAddRelease(null, release, "linux-x64", 3, DateTimeOffset.UnixEpoch, out var manifest, out _, out _));

		using var writer = SignedManifestWriter.Create(NewPkcs8KeyBase64());
		using var reader = writer.CreateReader();
		ReadManifestResult result = reader.ReadAndVerify(writer.Sign(manifest));

		Assert.True(result.IsSuccess, result.FailureReason);
		Assert.Equal("2025.6.1", result.Manifest!.Latest);
		// The release comes back equal field by field after signing and verifying.
		Assert.Equal(release, Assert.Single(result.Manifest.Releases));
	}

	[Fact]
	public void ReadAndVerify_RefusesTamperedPayloadOtherKeyAndMalformedContent()
	{
		UpdateManifestBuilder.TryAddRelease(null, Release("2025.6.1"), "linux-x64", 3, DateTimeOffset.UnixEpoch, out var manifest, out _, out _);
		using var writer = SignedManifestWriter.Create(NewPkcs8KeyBase64());
		string jws = writer.Sign(manifest!);
		string[] parts = jws.Split('.');
		string otherPayload = writer.Sign(manifest! with { Latest = "2099.1.1" }).Split('.')[1];

		using var reader = writer.CreateReader();
		// A payload signed by the same key still fails under the other signature, because a
		// signature covers header and payload together.
		Assert.Equal("Signature verification failed", reader.ReadAndVerify($"{parts[0]}.{otherPayload}.{parts[2]}").FailureReason);
		// A fourth segment, even an empty one after a trailing dot, is refused.
		Assert.False(reader.ReadAndVerify($"{parts[0]}.{parts[1]}.{parts[2]}.").IsSuccess);
		// '*' is outside the base64url alphabet, so decoding fails before any signature check.
		Assert.Equal("Signature segment was not valid base64url", reader.ReadAndVerify($"{parts[0]}.{parts[1]}.*").FailureReason);

		using var otherWriter = SignedManifestWriter.Create(NewPkcs8KeyBase64());
		using var otherReader = otherWriter.CreateReader();
		// A correct token checked against another public key fails and yields no manifest.
		Assert.Equal("Signature verification failed", otherReader.ReadAndVerify(jws).FailureReason);
		Assert.Null(otherReader.ReadAndVerify(jws).Manifest);

		// A PEM key signs for the same public key as its base64 form.
		using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
		using var pemWriter = SignedManifestWriter.Create(key.ExportECPrivateKeyPem());
		// PEM input is accepted, and the writer's public key equals the key's SPKI export in
		// base64.
		Assert.Equal(Convert.ToBase64String(key.ExportSubjectPublicKeyInfo()), pemWriter.PublicKeySpkiBase64);
		using var p384 = ECDsa.Create(ECCurve.NamedCurves.nistP384);
		// A P-384 key is refused with CryptographicException.
		Assert.Throws<CryptographicException>(() => SignedManifestWriter.Create(Convert.ToBase64String(p384.ExportPkcs8PrivateKey())));
	}

	[Fact]
	public void TryAddRelease_KeepsNewestFirst_AndRefusesWrongRidOrNotNewerVersion()
	{
		UpdateManifest? current = null;
		foreach (string version in new[] { "2025.1.1", "2025.1.2", "2025.1.10" })
		{
			Assert.True(UpdateManifestBuilder.TryAddRelease(current, Release(version), "linux-x64", 2, DateTimeOffset.UnixEpoch, out current, out _, out _));
		}

		// The RID is matched without regard to case. With keep 2 the list was [2025.1.10,
		// 2025.1.2], so adding 2025.2.1 drops 2025.1.2; 1.10 sorts above 1.2 numerically.
		Assert.True(UpdateManifestBuilder.TryAddRelease(current, Release("2025.2.1"), "LINUX-X64", 2, DateTimeOffset.UnixEpoch, out var next, out var dropped, out _));
		Assert.Equal(["2025.2.1", "2025.1.10"], next.Releases.Select(r => r.Version));
		Assert.Equal("2025.1.2", Assert.Single(dropped).Version);
		Assert.Equal("2025.2.1", next.Latest);

		// A wrong RID leaves the manifest out null, and the reason names the RID.
		Assert.False(UpdateManifestBuilder.TryAddRelease(current, Release("2025.3.1"), "win-x64", 2, DateTimeOffset.UnixEpoch, out var refused, out _, out string? reason));
		Assert.Null(refused);
		Assert.Contains("win-x64", reason);
		// 2025.1.10.0 equals 2025.1.10, because a missing fourth part counts as zero, so it is not
		// newer.
		Assert.False(UpdateManifestBuilder.TryAddRelease(current, Release("2025.1.10.0"), "linux-x64", 2, DateTimeOffset.UnixEpoch, out _, out _, out _));
		Assert.False(UpdateManifestBuilder.TryAddRelease(current, Release("2025.1.9"), "linux-x64", 2, DateTimeOffset.UnixEpoch, out _, out _, out _));
		// Two-part versions are refused even when there is no current manifest.
		Assert.False(UpdateManifestBuilder.TryAddRelease(null, Release("2025.1"), "linux-x64", 2, DateTimeOffset.UnixEpoch, out _, out _, out _));
		// When the current Latest cannot be parsed, an older version is accepted.
		Assert.True(UpdateManifestBuilder.TryAddRelease(current! with { Latest = "broken" }, Release("2025.1.9"), "linux-x64", 2, DateTimeOffset.UnixEpoch, out _, out _, out _));
		// keep must be at least 1.
		Assert.Throws<ArgumentOutOfRangeException>(() => UpdateManifestBuilder.TryAddRelease(null, Release("2025.1.1"), "linux-x64", 0, DateTimeOffset.UnixEpoch, out _, out _, out _));
	}

	[Fact]
	public void VersionHelperCompare_OrdersNumericallyAndRejectsShortOrBadVersions()
	{
		Assert.Equal(-1, VersionHelper.Compare("2025.1.9", "2025.1.10"));
		// Parts are compared left to right. 10 > 9 in the second part decides, whatever follows.
		Assert.Equal(1, VersionHelper.Compare("2025.10.1", "2025.9.30.5"));
		Assert.Equal(0, VersionHelper.Compare("2025.1.2", "2025.1.2.0"));
		// Fewer than three parts, or a non-numeric part, throws FormatException.
		Assert.Throws<FormatException>(() => VersionHelper.Compare("2025.1", "2025.1.1"));
		Assert.Throws<FormatException>(() => VersionHelper.Compare("2025.1.1", "a.b.c"));
	}
}
