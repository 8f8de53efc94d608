// Stands in for the package LitJWT (not served here): JwtEncoder as Telvevan.Common's JwtTokenService calls it,
// writing a compact JWS (header.payload.signature, base64url) with the payload's members plus "exp".
using System.Buffers.Text;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace LitJWT;

public sealed class JwtEncoder
{
    private readonly IJwtAlgorithm _algorithm;
    private readonly JsonSerializerOptions? _serializerOptions;

    public JwtEncoder(IJwtAlgorithm algorithm, JsonSerializerOptions? serializerOptions = null)
    {
        _algorithm = algorithm;
        _serializerOptions = serializerOptions;
    }

    /// <summary>
    /// Serializes <paramref name="payload"/> as the claims set and adds "exp" as Unix seconds of <paramref name="expire"/>.
    /// </summary>
    public string Encode<T>(T payload, DateTimeOffset expire)
    {
        var claims = JsonSerializer.SerializeToNode(payload, _serializerOptions) as JsonObject
            ?? throw new ArgumentException("The payload must serialize to a JSON object.", nameof(payload));
        claims["exp"] = expire.ToUnixTimeSeconds();

        var header = new JsonObject { ["alg"] = _algorithm.AlgName, ["typ"] = "JWT" };
        var signingInput = Base64Url.EncodeToString(Encoding.UTF8.GetBytes(header.ToJsonString()))
            + "." + Base64Url.EncodeToString(Encoding.UTF8.GetBytes(claims.ToJsonString()));
        var signature = _algorithm.Sign(Encoding.ASCII.GetBytes(signingInput));
        return signingInput + "." + Base64Url.EncodeToString(signature);
    }
}
