using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace MinoLix.Utilities.Shared;

/// <summary>
/// Manifest parser and verifier with the hardcoded compiled-in public key of the production signing key.
/// Reads from raw content instead of files.
/// </summary>
public sealed class SignedManifestReader : IDisposable
{
    /// <summary>
    /// MinoLix's public key of its update signing key.
    /// </summary>
    public const string EMBEDDED_PUBLIC_KEY_SPKI_BASE64 =
        "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEE2Njdz5Tv10HhWeoK8jwWwKRs8Q/1elpNI4/PAhuvCxm7v393HQlLvweMt+hnR+0NcFClkirO5BJOWnIPwoxww==";

    private readonly ECDsa _ecdsa;

    /// <summary>
    /// Internal so production callers go through the factories; the key must be DER
    /// SubjectPublicKeyInfo bytes, and malformed bytes make the import throw here.
    /// </summary>
    internal SignedManifestReader(byte[] publicKeySpki)
    {
        ArgumentNullException.ThrowIfNull(publicKeySpki);

        _ecdsa = ECDsa.Create();
        _ecdsa.ImportSubjectPublicKeyInfo(publicKeySpki, out _);
    }

    /// <summary>
    /// Create the reader with the verification key built-in into this class
    /// </summary>
    public static SignedManifestReader CreateFromEmbeddedKey() =>
        CreateFromPublicKey(EMBEDDED_PUBLIC_KEY_SPKI_BASE64);

    /// <summary>
    /// Create the reader with the specified key in ASN base64
    /// </summary>
    public static SignedManifestReader CreateFromPublicKey(string publicKeySpkiBase64)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(publicKeySpkiBase64);
        return new SignedManifestReader(Convert.FromBase64String(publicKeySpkiBase64.Trim()));
    }

    /// <summary>
    /// Decodes and verifies such Three base64URL segments separated by dots (JWS Compact Serialization)
    /// </summary>
    public ReadManifestResult ReadAndVerify(string jwsContent)
    {
        if (string.IsNullOrWhiteSpace(jwsContent))
        {
            return ReadManifestResult.Fail("JWS content was null or empty.");
        }

        // A payload containing an extra dot, or a trailing dot, yields a segment count other than
        // three and is rejected before any decoding.
        string[] parts = jwsContent.Split('.');
        if (parts.Length != 3)
        {
            return ReadManifestResult.Fail($"JWS must have exactly 3 dot-separated segments but got '{parts.Length}'");
        }

        string headerSegment = parts[0];
        string payloadSegment = parts[1];
        string signatureSegment = parts[2];

        // The signature covers the still-encoded header and payload text exactly as received, so
        // verification must run on these ASCII bytes, not on decoded JSON.
        byte[] signedBytes = Encoding.ASCII.GetBytes(headerSegment + "." + payloadSegment);

        // Verify signature
        byte[] signature;
        try
        {
            signature = Base64UrlHelper.Base64UrlDecode(signatureSegment);
        }
        catch (FormatException)
        {
            return ReadManifestResult.Fail("Signature segment was not valid base64url");
        }

        // The signature is checked before the payload is decoded or parsed, so unsigned content
        // never reaches the JSON deserializer.
        if (!Verify(signedBytes, signature))
        {
            return ReadManifestResult.Fail("Signature verification failed");
        }

        // Deserialize manifest
        byte[] manifestBytes;
        try
        {
            manifestBytes = Base64UrlHelper.Base64UrlDecode(payloadSegment);
        }
        catch (FormatException)
        {
            return ReadManifestResult.Fail("Payload segment was not valid base64url");
        }

        try
        {
            var manifest = JsonSerializer.Deserialize(manifestBytes, UpdateManifestJsonContext.Default.UpdateManifest);
            return manifest is not null
                ? ReadManifestResult.Ok(manifest)
                : ReadManifestResult.Fail("Manifest payload deserialized to null");
        }
        catch (JsonException ex)
        {
            return ReadManifestResult.Fail($"Manifest JSON deserialization failed: {ex.Message}");
        }
    }

    public void Dispose()
    {
        _ecdsa.Dispose();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Expects the IEEE P1363 fixed-length r||s signature that SignData produces by default; a
    /// malformed signature is reported as false instead of throwing.
    /// </summary>
    internal bool Verify(ReadOnlySpan<byte> data, ReadOnlySpan<byte> signature)
    {
        try
        {
            return _ecdsa.VerifyData(data, signature, HashAlgorithmName.SHA256);
        }
        catch (CryptographicException)
        {
            return false;
        }
    }
}
