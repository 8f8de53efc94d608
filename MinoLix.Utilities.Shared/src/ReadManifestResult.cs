/*
 * Holds the outcome of reading an update manifest: a success flag with the parsed manifest, or a
 * failure reason with no manifest. The Ok and Fail factories set all three required properties, so
 * each result they build carries exactly one of the two.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace MinoLix.Utilities.Shared;

public sealed record ReadManifestResult
{
    public required bool IsSuccess { get; init; }
    public required UpdateManifest? Manifest { get; init; }
    public required string? FailureReason { get; init; }

    public static ReadManifestResult Ok(UpdateManifest manifest) => new() {
        IsSuccess = true,
        Manifest = manifest,
        FailureReason = null
    };

    public static ReadManifestResult Fail(string reason) => new() {
        IsSuccess = false,
        Manifest = null,
        FailureReason = reason
    };
}
