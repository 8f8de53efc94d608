using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace MinoLix.Utilities.Shared;

/// <summary>
/// Used by the build script to generate new signed files
/// </summary>
public sealed class SignedManifestWriter : IDisposable
{
    /// <summary>
    /// The header is fixed and never read back by the reader, which only verifies its bytes as part
    /// of the signed text.
    /// </summary>
    private static readonly byte[] HEADER_BYTES = Encoding.UTF8.GetBytes("{\"alg\":\"ES256\"}");

    private readonly ECDsa _ecdsa;

    /// <summary>
    /// The signing public key encoded in ASN base64, useful for testing on non production machines.
    /// </summary>
    public string PublicKeySpkiBase64
    {
        get;
    }

    private SignedManifestWriter(ECDsa ecdsa)
    {
        _ecdsa = ecdsa;
        PublicKeySpkiBase64 = Convert.ToBase64String(ecdsa.ExportSubjectPublicKeyInfo());
    }

    /// <summary>
    /// Create a <see cref="SignedManifestWriter"/> from the specified PEM key string, PEM file path or ASN base64 directly
    /// </summary>
    /// <param name="keyOrFilePath">The private key encoded in PEM, file path or ASN base64</param>
    public static SignedManifestWriter Create(string keyOrFilePath)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(keyOrFilePath);

        // A string that happens to name an existing file is read as that file, so a literal key
        // value is only used when no such path exists.
        string pemOrBase64 = File.Exists(keyOrFilePath) ? File.ReadAllText(keyOrFilePath) : keyOrFilePath;

        ECDsa ecdsa = ECDsa.Create();
        try
        {
            // Base64 key text never contains this marker, so its presence reliably selects the PEM
            // parser, which accepts any of the supported PEM labels.
            if (pemOrBase64.Contains("-----BEGIN", StringComparison.Ordinal))
            {
                ecdsa.ImportFromPem(pemOrBase64);
            }
            else
            {
                // No idea why, but PKCS#8 and SEC1 are different parsers
                byte[] keyBytes;
                try
                {
                    keyBytes = Convert.FromBase64String(pemOrBase64.Trim());
                }
                catch (FormatException parseException)
                {
                    throw new CryptographicException("Signing key is neither PEM nor base64", parseException);
                }

                // PKCS#8 is tried first; if both parsers reject the bytes, the exception from the
                // SEC1 attempt is the one that propagates.
                try
                {
                    ecdsa.ImportPkcs8PrivateKey(keyBytes, out _);
                }
                catch (CryptographicException)
                {
                    ecdsa.ImportECPrivateKey(keyBytes, out _);
                }
            }

            // ES256 in the header requires P-256, so any other curve size is rejected before a
            // writer is created.
            if (ecdsa.KeySize is not 256)
            {
                throw new CryptographicException(
                    $"Signing key must be a P-256 key but it's a {ecdsa.KeySize} bits key");
            }

            return new SignedManifestWriter(ecdsa);
        }
        catch
        {
            ecdsa.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Produce a three segments base64Url encoded data separated by dots (JWS compact serialization)
    /// </summary>
    /// <param name="manifest">The manifest object to serialize and embed in the file</param>
    public string Sign(UpdateManifest manifest)
    {
        // Serialize manifest to json
        byte[] payloadData = JsonSerializer.SerializeToUtf8Bytes(manifest, UpdateManifestJsonContext.Default.UpdateManifest);

        // 3 segments header + payload + signature
        string signingData = $"{Base64UrlHelper.Base64UrlEncode(HEADER_BYTES)}.{Base64UrlHelper.Base64UrlEncode(payloadData)}";

        // Signs the same ASCII text the reader rebuilds from the first two segments; both sides
        // must keep encoding it identically.
        byte[] signature = _ecdsa.SignData(Encoding.ASCII.GetBytes(signingData), HashAlgorithmName.SHA256);
        return $"{signingData}.{Base64UrlHelper.Base64UrlEncode(signature)}";
    }

    /// <summary>
    /// Create a new <see cref="SignedManifestReader"/> which uses this <see cref="SignedManifestWriter"/>'s public key for verification
    /// </summary>
    public SignedManifestReader CreateReader() =>
        SignedManifestReader.CreateFromPublicKey(PublicKeySpkiBase64);

    public void Dispose() =>
        _ecdsa.Dispose();
}
