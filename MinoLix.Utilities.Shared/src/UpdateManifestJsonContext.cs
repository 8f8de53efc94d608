#nullable enable

namespace MinoLix.Utilities.Shared;

using System.Text.Json;
using System.Text.Json.Serialization;

[JsonSourceGenerationOptions(
    DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase,
    WriteIndented = false)]
[JsonSerializable(typeof(UpdateManifest))]
[JsonSerializable(typeof(UpdateManifestRelease))]
public sealed partial class UpdateManifestJsonContext : JsonSerializerContext
{
}
