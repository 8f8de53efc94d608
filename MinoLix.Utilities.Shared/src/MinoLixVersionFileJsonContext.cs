#nullable enable

namespace MinoLix.Utilities.Shared;

using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Reads and writes <c>version.json</c> (<see cref="MinoLixVersionFile"/>); its writer must use this context too,
/// so both sides agree on the camelCase names (<c>version</c>, <c>rid</c>) of the update manifest.
/// </summary>
[JsonSourceGenerationOptions(
    DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase,
    WriteIndented = false)]
[JsonSerializable(typeof(MinoLixVersionFile))]
public sealed partial class MinoLixVersionFileJsonContext : JsonSerializerContext
{
}
