/*
 * Builds the client from the base logger and HTTP client, keeping the application and target
 * service names passed in, the bound options value and the JWT service, and starts with an empty
 * list of token claims.
 */
using Telvevan.Common.Web.Jwt;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using System.Security.Claims;

namespace Telvevan.Common.Web.InternalApiClient;

internal partial class InternalApiClient
{
    /// <summary>
    /// The options are those bound from the <see cref="InternalApiClientOptions.OPTIONS_SECTION"/> section.
    /// </summary>
    public InternalApiClient(
        ILogger<InternalApiClient> logger,
        HttpClient httpClient,
        IOptions<InternalApiClientOptions> options,
        IJwtTokenService jwtService,
        string applicationName,
        string targetServiceName)
        : base(logger, httpClient)
    {
        _tokenClaims = new List<Claim>();
        _applicationName = applicationName;
        _targetServiceName = targetServiceName;
        _options = options.Value;
        _jwtService = jwtService;
    }
}
