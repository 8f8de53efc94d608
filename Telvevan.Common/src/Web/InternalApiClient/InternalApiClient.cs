/*
 * Attaches a bearer JWT to each outgoing request of an internal API client and caches the tokens
 * across all instances. Before each request, the header hook hashes the application name, target
 * service and current claims into a key. It reuses the stored token while its recorded expiry is
 * still ahead and otherwise asks the JWT service for a new one. One static semaphore serializes
 * all access to the shared cache.
 */
using static Telvevan.Common.Helpers.CryptographyHelper.Hashing;
using Telvevan.Common.Web.Jwt;

using Microsoft.Extensions.Logging;

using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using System.Text.Json.Serialization.Metadata;

namespace Telvevan.Common.Web.InternalApiClient;

internal partial class InternalApiClient :
    ClientBase,
    IInternalApiClient
{
    /// <summary>
    /// Shared by every instance: keys are SHA-256 strings from GenerateTokenKey, and each value
    /// pairs a token with the UTC time after which it is replaced.
    /// </summary>
    private static readonly Dictionary<string, (string token, DateTime expirationDateTime)> _generatedTokens = [];
    private static readonly SemaphoreSlim _tokenGenerationLock = new(1);

    private readonly List<Claim> _tokenClaims;
    private readonly string _applicationName;
    private readonly string _targetServiceName;
    private readonly InternalApiClientOptions _options;
    private readonly IJwtTokenService _jwtService;

    /// <summary>
    /// Replaces the claims of this instance rather than appending to them, and returns the same
    /// object. Later requests from it therefore send these claims and compute their cache key from
    /// them.
    /// </summary>
    public IInternalApiClient WithTokenClaims(IEnumerable<Claim> claims)
    {
        _tokenClaims.Clear();
        _tokenClaims.AddRange(claims);
        return this;
    }

    /// <summary>
    /// Returns null when the options carry no type resolver; otherwise the metadata for T comes
    /// from that resolver.
    /// </summary>
    protected override JsonTypeInfo<T>? GetJsonTypeInfo<T>()
    {
        if (_options.JsonSerializerOptions.TypeInfoResolver is null)
        {
            return null;
        }
        return (JsonTypeInfo<T>?)_options.JsonSerializerOptions.GetTypeInfo(typeof(T));
    }

    protected override async ValueTask OnRequestHeadersPrepareAsync(HttpRequestHeaders requestHeaders, CancellationToken cancellationToken)
    {
        await base.OnRequestHeadersPrepareAsync(requestHeaders, cancellationToken);

        // Chiave univoca per configurazione
        string tokenKey = GenerateTokenKey(_applicationName, _targetServiceName, _tokenClaims);

        // Acquisisci lock per evitare race conditions
        await _tokenGenerationLock.WaitAsync(cancellationToken);
        try
        {
            string token;
            // With the default 30 minutes, a token cached at 10:00 UTC is reused until 10:30,
            // after which this check fails and a new token is generated.
            if (_generatedTokens.TryGetValue(tokenKey, out var existingToken) &&
                existingToken.expirationDateTime > DateTime.UtcNow)
            {
                token = existingToken.token;
            }
            else
            {
                // Genera nuovo token
                token = _jwtService.GenerateToken(
                    secretKey: _options.TokenSecret,
                    issuer: null, // non gestito per il momento
                    audiences: [_options.BaseUrl],
                    expires: DateTime.UtcNow.AddMinutes(_options.TokenExpirationMinutes),
                    claims: [..(_tokenClaims ?? []),
                        new Claim(ClaimTypes.NameIdentifier, _applicationName)]
                );

                // Salva in cache con expiration
                DateTime expirationDateTime = DateTime.UtcNow.AddMinutes(_options.TokenExpirationMinutes);
                _generatedTokens[tokenKey] = (token, expirationDateTime);

                Log.GeneratedNewToken(_logger, _applicationName, _targetServiceName, expirationDateTime);
            }

            // Imposta l'header Authorization
            requestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }
        finally
        {
            // Released in finally so that a throwing GenerateToken does not block every later
            // request; a cancelled WaitAsync throws before the try and so never reaches here.
            _tokenGenerationLock.Release();
        }
    }

    private static string GenerateTokenKey(
        string applicationName,
        string serviceName,
        IEnumerable<Claim> tokenClaims)
    {
        var keyBuilder = new StringBuilder()
            .Append(applicationName)
            .Append('|')
            .Append(serviceName);

        // Includi informazioni sui claim se presenti
        if (tokenClaims != null)
        {
            // Claims are appended in enumeration order, so the same claims in another order give a
            // different key and a separate token. For example, app A, service S and a role claim
            // of admin give the raw key A|S|role:admin.
            foreach (var claim in tokenClaims)
            {
                keyBuilder.Append('|')
                         .Append(claim.Type)
                         .Append(':')
                         .Append(claim.Value);
            }
        }

        // Hash per evitare chiavi troppo lunghe

        string rawKey = keyBuilder.ToString();
        // UTF-8 encoding keeps every character, so names or claim values that differ give
        // different keys.
        var hash = SHA256.Default.HashToString(rawKey, Encoding.UTF8);

        return hash;
    }

    private static partial class Log
    {
        [LoggerMessage(
            Level = LogLevel.Information,
            Message = "New JWT token generated by '{applicationName}' for '{serviceName}' that will expire at '{tokenExpirationDateTime}'.")]
        public static partial void GeneratedNewToken(ILogger logger, string applicationName, string serviceName, DateTime tokenExpirationDateTime);
    }
}
