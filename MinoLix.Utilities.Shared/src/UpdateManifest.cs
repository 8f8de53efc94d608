/*
 * Describes an update manifest: its schema version, Rid, generation time, Latest string and list
 * of releases, all required and settable only at initialization.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MinoLix.Utilities.Shared;

public sealed record UpdateManifest
{
    public required int SchemaVersion { get; init; }
    public required string Rid { get; init; }
    public required DateTimeOffset GeneratedAt { get; init; }
    public required string Latest { get; init; }
    public required IReadOnlyList<UpdateManifestRelease> Releases { get; init; }
}
