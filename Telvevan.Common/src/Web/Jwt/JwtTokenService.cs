/*
 * Issues and checks HS256-signed tokens with LitJWT, using the UTF-8 bytes of a caller-given
 * secret as the key. GenerateToken builds a JwtPayload from the issuer, audiences and claims,
 * stamps not-before with the current UTC time, and passes the expiry to the encoder.
 * TryValidateToken decodes with the same kind of key and the same JSON options, checks the issuer
 * and audiences, and turns the remaining payload members back into Claim objects. Both methods
 * share one static set of serializer options, built once in the static constructor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using Telvevan.Common.Helpers;
using Telvevan.Common.Serialization.Json;
using LitJWT;
using LitJWT.Algorithms;

namespace Telvevan.Common.Web.Jwt;

internal class JwtTokenService : IJwtTokenService
{
    private static readonly JsonSerializerOptions _jsonSerializerOptions;

    static JwtTokenService()
    {
        // The defaults are copied so that the resolver added below changes only this copy.
        _jsonSerializerOptions = new JsonSerializerOptions(HexeJsonSerializerOptions.Default);
        // LitJwtが、JwtPayloadの型はわかってるのに外部の型への問い合わせが来ると
        // 名前空間を限定しなかったので。
        _jsonSerializerOptions.TypeInfoResolverChain
            .Add(JwtJsonSerializerContext.Default);
    }

    public string GenerateToken(
        string secretKey,
        string? issuer = null,
        string[]? audiences = null,
        DateTime? expires = null,
        IEnumerable<Claim>? claims = null)
    {
        var encoder = new JwtEncoder(
            new HS256Algorithm(Encoding.UTF8.GetBytes(secretKey)), _jsonSerializerOptions);

        // Claims are grouped by type. For example, two "role" claims "a" and "b" become one "role"
        // entry holding ["a","b"], while a single "sub" claim stays a plain string.
        var payload = new JwtPayload
        {
            NotBefore = DateTime.UtcNow.ToUnixTimeSeconds(),
            Audiences = audiences,
            Issuer = issuer,
            Claims = claims is null ? null
                : claims
                // これはJwtPayloadに入れられないので
                .Where(claim => !string.IsNullOrEmpty(claim.Value))
                .GroupBy(claim => claim.Type, StringComparer.Ordinal)
                .ToDictionary(
                    group => group.Key,
                    group => group.Skip(1).Any()
                        ? group.Select(claim => claim.Value).ToArray()
                        : group.First().Value as object,
                    StringComparer.Ordinal),
        };

        // Without expires, the token lasts one hour from now.
        return encoder.Encode(
            payload,
            new DateTimeOffset(expires ?? DateTime.UtcNow.AddHours(1)));
    }

    public bool TryValidateToken(string token, string secretKey,
        string validIssuer, string[] validAudiences,
        [NotNullWhen(true)] out List<Claim>? claims)
    {
        claims = null;
        var decoder = new JwtDecoder([new HS256Algorithm(Encoding.UTF8.GetBytes(secretKey))], _jsonSerializerOptions);
        // Any decode result other than Success, such as a bad signature, fails validation.
        if (decoder.TryDecode(token, out JwtPayload? payload) == DecodeResult.Success &&
            payload is not null)
        {
            // A null or empty validIssuer skips the issuer check.
            if (!string.IsNullOrEmpty(validIssuer) &&
                 !validIssuer.Equals(payload.Issuer, StringComparison.Ordinal))
            {
                return false;
            }
            if (validAudiences is not null &&
                validAudiences.Length != 0)
            {
                if (payload.Audiences is null ||
                    payload.Audiences.Length == 0)
                {
                    return false;
                }
                // At least one expected audience must match a payload audience exactly. For
                // example, ["api"] passes against ["web","api"].
                if (!validAudiences.Any(validAudience =>
                        payload.Audiences.Any(payloadAudience =>
                            validAudience.Equals(payloadAudience, StringComparison.Ordinal))))
                {
                    return false;
                }
            }
            // exp is dropped because it is not a caller claim. Extension values are JSON elements,
            // so a multi-valued claim returns as one Claim holding its JSON array text.
            claims = payload.Claims?
                .Where(claim => !claim.Key
                    .Equals("exp", StringComparison.OrdinalIgnoreCase))
                .Select(claim => new Claim(claim.Key, claim.Value.ToString()!)).ToList() ?? [];
            return true;
        }
        return false;
    }
}
