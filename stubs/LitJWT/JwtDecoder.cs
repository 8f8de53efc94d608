// Stands in for the package LitJWT (not served here): JwtDecoder as Telvevan.Common's JwtTokenService calls it,
// checking the compact JWS's algorithm and signature, then "exp" and "nbf" against the current time.
using System.Buffers.Text;
using System.Text;
using System.Text.Json;

namespace LitJWT;

public enum DecodeResult
{
    Success,
    InvalidBase64UrlHeader,
    InvalidHeaderFormat,
    AlgorithmNotExists,
    InvalidBase64UrlPayload,
    InvalidBase64UrlSignature,
    FailedVerifySignature,
    FailedVerifyExpire,
    FailedVerifyNotBefore,
    FailedDeserialize,
}

public sealed class JwtDecoder
{
    private readonly IJwtAlgorithm[] _algorithms;
    private readonly JsonSerializerOptions? _serializerOptions;

    public JwtDecoder(IJwtAlgorithm[] algorithms, JsonSerializerOptions? serializerOptions = null)
    {
        _algorithms = algorithms;
        _serializerOptions = serializerOptions;
    }

    /// <summary>
    /// Verifies the token and deserializes its claims set into <paramref name="payload"/>; the token is expired when
    /// now is at or after "exp" and not yet valid while now is before "nbf" (both Unix seconds).
    /// </summary>
    public DecodeResult TryDecode<T>(string token, out T? payload)
    {
        payload = default;
        var parts = token.Split('.');
        if (parts.Length != 3)
            return DecodeResult.InvalidHeaderFormat;

        string? alg;
        try
        {
            using var header = JsonDocument.Parse(Base64Url.DecodeFromChars(parts[0]));
            alg = header.RootElement.TryGetProperty("alg", out var algElement) ? algElement.GetString() : null;
        }
        catch (FormatException) { return DecodeResult.InvalidBase64UrlHeader; }
        catch (JsonException) { return DecodeResult.InvalidHeaderFormat; }

        var algorithm = Array.Find(_algorithms, a => a.AlgName == alg);
        if (algorithm is null)
            return DecodeResult.AlgorithmNotExists;

        byte[] signature, claimsUtf8;
        try { signature = Base64Url.DecodeFromChars(parts[2]); }
        catch (FormatException) { return DecodeResult.InvalidBase64UrlSignature; }
        if (!algorithm.Verify(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]), signature))
            return DecodeResult.FailedVerifySignature;
        try { claimsUtf8 = Base64Url.DecodeFromChars(parts[1]); }
        catch (FormatException) { return DecodeResult.InvalidBase64UrlPayload; }

        try
        {
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            using (var claims = JsonDocument.Parse(claimsUtf8))
            {
                var root = claims.RootElement;
                if (root.TryGetProperty("exp", out var exp) && exp.ValueKind == JsonValueKind.Number && now >= exp.GetInt64())
                    return DecodeResult.FailedVerifyExpire;
                if (root.TryGetProperty("nbf", out var nbf) && nbf.ValueKind == JsonValueKind.Number && now < nbf.GetInt64())
                    return DecodeResult.FailedVerifyNotBefore;
            }
            payload = JsonSerializer.Deserialize<T>(claimsUtf8, _serializerOptions);
            return DecodeResult.Success;
        }
        catch (JsonException) { return DecodeResult.FailedDeserialize; }
    }
}
