using System.Text.Json.Serialization;

namespace MinoLix.Utilities.Shared;

/// <summary>
/// An item of <see cref="UpdateManifest.Releases"/> which points to an update package file
/// </summary>
public sealed record UpdateManifestRelease
{
    /// <summary>
    /// The <see cref="Version"/> of this update
    /// </summary>
    [JsonPropertyName("version")]
    public required string Version
    {
        get;
        init;
    }

    /// <summary>
    /// The UTC timestamp of when this release was published
    /// </summary>
    [JsonPropertyName("publishedAt")]
    public required DateTimeOffset PublishedAt
    {
        get;
        init;
    }

    /// <summary>
    /// The path of the <see cref="UpdatePackageFileName"/>, relative to <see cref="UpdateManifest"/> itself.
    /// </summary>
    [JsonPropertyName("packageRelativeUrl")]
    public required string PackageRelativeUrl
    {
        get;
        init;
    }

    /// <summary>
    /// The size in bytes of the <see cref="UpdatePackageFileName"/> file it points to, as written by the build tool
    /// </summary>
    [JsonPropertyName("sizeBytes")]
    public required long SizeBytes
    {
        get;
        init;
    }

    /// <summary>
    /// The lowercase hex string of SHA256 of the <see cref="UpdatePackageFileName"/> file it points to, as written by the build tool
    /// </summary>
    [JsonPropertyName("sha256")]
    public required string Sha256
    {
        get;
        init;
    }
}
